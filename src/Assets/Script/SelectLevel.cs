/*
 * Runs the level select screen with Unity's immediate-mode GUI. Start loads textures into the
 * inspector-assigned styles, lays out every button as a fraction of the screen size and splits
 * saved player values into digits. On its first frame, Update swaps in the unlocked look for each
 * level up to the saved "lastPlayLevel". OnGUI draws the background, a 4 by 3 grid of level
 * buttons, the shop, info and back buttons, and an info overlay while showGen is set. Choosing a
 * level, the shop or the mission menu activates that object and deactivates this one.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectLevel : MonoBehaviour
{
    private float sw;
    private float sh;
    private int nextLevel = 0;
    private int level;
    /// <summary>
    /// One rect per level button; index i is level i+1, filled in Start as a 4 by 3 grid.
    /// </summary>
    private Rect[] levelRects = new Rect[12];
    private Rect shopButtonRect;
    private Rect genButtonRect;
    private Rect backButtonRect;
    private Rect genGroupRect;

    private Rect nameNum1Rect;
    private Rect nameNum2Rect;
    private Rect nameNum3Rect;
    private Rect nameNum4Rect;

    private Rect pScoreNum1Rect;
    private Rect pScoreNum2Rect;
    private Rect pScoreNum3Rect;
    private Rect pScoreNum4Rect;
    private Rect pScoreNum5Rect;
    private Rect pScoreNum6Rect;
    private Rect pScoreNum7Rect;

    [NonSerialized]
    public static GameObject gameGround;

    public GUIStyle blackbuttonStyle;

    public GameObject missionMenuObj;
    public GameObject buyMenuObj;
    public GameObject mainCamera;
    private missionMenu missionMenuJs;

    /// <summary>
    /// Makes Update apply the unlock state once, on its first frame, which comes after Start has
    /// loaded the textures, so the swapped styles are not overwritten.
    /// </summary>
    public bool initLevelButtonStyleFlage = true;

    /// <summary>
    /// levelStylesEnable is the look of an unlocked level and levelStylesCurrent the look actually
    /// drawn; both need 12 non-null entries because intTextureResources writes into each one.
    /// </summary>
    public GUIStyle[] levelStylesEnable = new GUIStyle[12];
    public GUIStyle[] levelStylesCurrent = new GUIStyle[12];
    public GUIStyle shopButtonStyle;
    public GUIStyle genButtonStyle;
    public GUIStyle backButtonStyle;
    public GUIStyle genStyle;

    private int lastPlayLevel = 0;

    private Rect blackbuttonRect;

    private Texture commonBg1;
    private GameObject loadingObj;
    private Texture selectLevelTexture1;
    private Texture currentLevelT;
    private Texture lockT;
    /// <summary>
    /// Set by the info button; while true, the other screen buttons ignore clicks and the
    /// full-screen dark button plus the digit overlay are drawn.
    /// </summary>
    private bool showGen=false;
    /// <summary>
    /// Digit textures 0 to 9, indexed directly by the values in nameNums and pScoreNums.
    /// </summary>
    private Texture[] numsT = new Texture[10];
    private int[] nameNums=new int[4];
    private int[] woodNums=new int[5];
    private int[] pScoreNums=new int[7];

    public virtual void Start()
    {


        mainCamera = GameObject.Find("Main Camera");
        Game.closeTiShi();
        // -1 is SleepTimeout.NeverSleep, so the screen stays on.
        Screen.sleepTimeout = -1;
        level = Game.cLevel;
        sw = Screen.width;
        sh = Screen.height;
        missionMenuJs = ((missionMenu)missionMenuObj.GetComponent(typeof(missionMenu)));

        gameGround = GameObject.FindGameObjectWithTag("ground");
        intTextureResources();
        gameObject.AddComponent(typeof(AudioSource));
        // audio is the AudioSource added on the line above; it is stopped so nothing plays when
        // the screen opens.
        audio.playOnAwake = false;
        audio.Stop();


        //层级界面 button 位置
        float bh = 0.102f * sh;
        // Each button is about a tenth of the screen; columns start at 22.7%, 38%, 53.5% and 69%
        // of the width and rows at 32.2%, 45.8% and 58.7% of the height.
        float bw = 0.108f * sw;
        levelRects[0] = new Rect(0.227f * sw, 0.322f * sh, bw, bh);
        levelRects[1] = new Rect(0.38f * sw, 0.322f * sh, bw, bh);
        levelRects[2] = new Rect(0.535f * sw, 0.322f * sh, bw, bh);
        levelRects[3] = new Rect(0.69f * sw, 0.322f * sh, bw, bh);
        levelRects[4] = new Rect(0.227f * sw, 0.458f * sh, bw, bh);
        levelRects[5] = new Rect(0.38f * sw, 0.458f * sh, bw, bh);
        levelRects[6] = new Rect(0.535f * sw, 0.458f * sh, bw, bh);
        levelRects[7] = new Rect(0.69f * sw, 0.458f * sh, bw, bh);
        levelRects[8] = new Rect(0.227f * sw, 0.587f * sh, bw, bh);
        levelRects[9] = new Rect(0.38f * sw, 0.587f * sh, bw, bh);
        levelRects[10] = new Rect(0.535f * sw, 0.587f * sh, bw, bh);
        levelRects[11] = new Rect(0.69f * sw, 0.587f * sh, bw, bh);

     

        // Covers the whole screen so that, while the overlay is open, a click anywhere lands on it
        // and closes the overlay.
        blackbuttonRect = new Rect(0,0,sw,sh);
        shopButtonRect = new Rect(0.200f * sw, 0.78f * sh, 0.08f * sw, 0.08f * sh);
        genButtonRect = new Rect(0.470f * sw, 0.78f * sh, 0.08f * sw, 0.08f * sh);
        backButtonRect = new Rect(0.730f * sw, 0.78f * sh, 0.08f * sw, 0.08f * sh);

        // The digit rects below are relative to this group's top-left corner, since OnGUI draws
        // them between BeginGroup and EndGroup.
        genGroupRect = new Rect(0.325f * sw, 0.5f * sh, 0.35f * sw, 0.2f * sh); 

        // bh and bw are reused as a digit cell size, and digits sit one cell apart; on an 800 by
        // 480 screen bw is 16 and bh 24, so the name digits sit at x 200, 216, 232 and 248 inside
        // the group.
        bh = 0.05f * sh;
        bw = 0.02f * sw;

        nameNum1Rect = new Rect(12.5f * bw, 0.04f * sh, bw, bh);
        nameNum2Rect = new Rect(12.5f * bw + bw, 0.04f * sh, bw, bh);
        nameNum3Rect = new Rect(12.5f * bw + 2 * bw, 0.04f * sh, bw, bh);
        nameNum4Rect = new Rect(12.5f * bw + 3 * bw, 0.04f * sh, bw, bh);

        // Score digits start 8 cells in: at 800 wide, x 128 for the first and 224 for the seventh.
        pScoreNum1Rect = new Rect(8 * bw, 0.1105f * sh, bw, bh);
        pScoreNum2Rect = new Rect(8 * bw+bw, 0.1105f * sh, bw, bh);
        pScoreNum3Rect = new Rect(8 * bw + 2 * bw, 0.1105f * sh, bw, bh);
        pScoreNum4Rect = new Rect(8 * bw + 3 * bw, 0.1105f * sh, bw, bh);
        pScoreNum5Rect = new Rect(8 * bw + 4 * bw, 0.1105f * sh, bw, bh);
        pScoreNum6Rect = new Rect(8 * bw + 5 * bw, 0.1105f * sh, bw, bh);
        pScoreNum7Rect = new Rect(8 * bw + 6 * bw, 0.1105f * sh, bw, bh);

        //老板的名字
        initNameNum();

        //自己身上的木头数量
        initPlayersWoods();

        //自己的头像和分数 
        initPlayerPositionScore();
    }

    public virtual void Update()
    {
        // lastPlayLevel is the highest unlocked level, 0 if the key was never saved. The loop
        // points slots lastPlayLevel-1 down to 1 at the enabled styles, and slot 0 is left alone
        // because level 1 is always open; for 4, slots 3, 2 and 1 switch from the lock to the
        // enabled look.
        if (initLevelButtonStyleFlage)
        {
            lastPlayLevel = PlayerPrefs.GetInt("lastPlayLevel");
            for (int i = lastPlayLevel; i >= 2; i--)
                levelStylesCurrent[i - 1] = levelStylesEnable[i - 1];
            initLevelButtonStyleFlage = false;
        }
       
    }

    public virtual void OnGUI()
    {
        // Drawn in this order so the level panel sits over the full-screen background and the
        // buttons over both.
        if (!(commonBg1 == null))
          
            GUI.DrawTexture(new Rect(0, 0, sw, sh), commonBg1);
        if (!(selectLevelTexture1 == null))
          
            GUI.DrawTexture(new Rect(0.1f * sw, 0.1f * sh, 0.8f * sw, 0.8f * sh), selectLevelTexture1);
      
        // GUI.Button comes first in each condition, so buttons are still drawn while showGen is
        // set and only the click is dropped. Level 1 loads scene 1 directly instead of going
        // through the mission menu.
        if (GUI.Button(levelRects[0], string.Empty, levelStylesCurrent[0])&&!showGen)
        {
            Application.LoadLevel(1);

        }
        // Button i is level i+1 and reacts only when lastPlayLevel is at least i+1, so locked
        // levels are drawn but do nothing when clicked.
        for (int i = 1; i < 12; i++)
            if (GUI.Button(levelRects[i], string.Empty, levelStylesCurrent[i])&&!showGen)
            if(lastPlayLevel>=i+1)loadLevel(i+1);

        //显示商城界面
        if (GUI.Button(shopButtonRect, string.Empty, shopButtonStyle)&&!showGen)
        {
            // Deactivating this object stops its OnGUI, so the buy menu owns the screen until
            // something reactivates this one.
            buyMenuObj.active = true;
            gameObject.active = false;

        }


        //显示详细信息按钮
        if (GUI.Button(genButtonRect, string.Empty, genButtonStyle))
        {
            // Set without checking showGen; the overlay closes only through the full-screen button
            // drawn below.
            showGen = true;
        }


            if (GUI.Button(backButtonRect, string.Empty, backButtonStyle)&&!showGen)
            {
                // Returns to scene 0, then asks Unity to free assets that nothing references.
                Application.LoadLevel(0);
                Resources.UnloadUnusedAssets();

            }


        // The dark button is drawn before the group so the info panel appears on top of it.
        if (showGen)
        {
            if (GUI.Button(blackbuttonRect, string.Empty, blackbuttonStyle))
            {
                showGen = false;
            }

            GUI.BeginGroup(genGroupRect, genStyle);
            // Each digit indexes numsT, so every entry of nameNums and pScoreNums must lie in 0 to
            // 9: names from 0 to 9999 and scores from 0 to 9999999.
            GUI.DrawTexture(nameNum1Rect, numsT[nameNums[0]]);
            GUI.DrawTexture(nameNum2Rect, numsT[nameNums[1]]);
            GUI.DrawTexture(nameNum3Rect, numsT[nameNums[2]]);
            GUI.DrawTexture(nameNum4Rect, numsT[nameNums[3]]);

            GUI.DrawTexture(pScoreNum1Rect, numsT[pScoreNums[0]]);
            GUI.DrawTexture(pScoreNum2Rect, numsT[pScoreNums[1]]);
            GUI.DrawTexture(pScoreNum3Rect, numsT[pScoreNums[2]]);
            GUI.DrawTexture(pScoreNum4Rect, numsT[pScoreNums[3]]);
            GUI.DrawTexture(pScoreNum5Rect, numsT[pScoreNums[4]]);
            GUI.DrawTexture(pScoreNum6Rect, numsT[pScoreNums[5]]);
            GUI.DrawTexture(pScoreNum7Rect, numsT[pScoreNums[6]]);
            GUI.EndGroup();
        }





    }

    /// <summary>
    /// Publishes levelNumber in the static missionMenu.selectLv, releases the previous level's data
    /// before loading this level's data, and then deactivates this screen so the mission panel
    /// takes over.
    /// </summary>
    public virtual void loadLevel(int levelNumber)
    {
        //显示关卡任务面板
        missionMenuObj.active = true;
        missionMenu.selectLv = levelNumber;
        missionMenuJs.releseOldLevelData();
        missionMenuJs.loadLevelData(levelNumber); //加载关卡的扩展数据（敌人数量，炮台数量等）
        gameObject.active = false;


    }
    /// <summary>
    /// Splits the saved "playerName" into thousands, hundreds, tens and units; 4721 gives 4, 7, 2,
    /// 1, and a missing key reads as 0 and shows 0000.
    /// </summary>
    public virtual void initNameNum()
    {
        int playerName = PlayerPrefs.GetInt("playerName");
        nameNums[0] = playerName / 1000;
        nameNums[1] = playerName / 100 % 10;
        nameNums[2] = playerName / 10 % 10;
        nameNums[3] = playerName % 10;
    }

    /// <summary>
    /// Same split into five digits for "LastLevelPlayerWoods"; 12345 gives 1, 2, 3, 4, 5.
    /// </summary>
    public virtual void initPlayersWoods()
    {
        int woods = PlayerPrefs.GetInt("LastLevelPlayerWoods");
        woodNums[0] = woods / 10000;
        woodNums[1] = woods / 1000 % 10;
        woodNums[2] = woods / 100 % 10;
        woodNums[3] = woods / 10 % 10;
        woodNums[4] = woods % 10;
    }

    /// <summary>
    /// Seven-digit split of "positionScore" with leading zeros: 5030 gives 0, 0, 0, 5, 0, 3, 0.
    /// </summary>
    public virtual void initPlayerPositionScore()
    {
        int pScore = PlayerPrefs.GetInt("positionScore");

        pScoreNums[0] = pScore / 1000000;
        pScoreNums[1] = pScore / 100000 % 10;
        pScoreNums[2] = pScore / 10000 % 10;
        pScoreNums[3] = pScore / 1000 % 10;
        pScoreNums[4] = pScore / 100 % 10;
        pScoreNums[5] = pScore / 10 % 10;
        pScoreNums[6] = pScore % 10;
    }

    /// <summary>
    /// Loads textures from Resources into the styles and fields OnGUI uses. Every enabled style
    /// gets the blank texture; slot 0 of the drawn styles is blank and slots 1 to 11 show the lock
    /// until the unlock pass swaps them.
    /// </summary>
    public virtual void intTextureResources()
    {
        currentLevelT = ((Texture)(Resources.Load("textures/UI/blank")));
        for(int i = 0; i < levelStylesEnable.Length; i++)
            levelStylesEnable[i].normal.background = levelStylesEnable[i].hover.background = levelStylesEnable[i].active.background = ((Texture2D)(currentLevelT));

        levelStylesCurrent[0].normal.background = levelStylesCurrent[0].hover.background = levelStylesCurrent[0].active.background = ((Texture2D)(Resources.Load("textures/UI/blank")));
        lockT = ((Texture)(Resources.Load("textures/UI/lock")));
        for(int i = 1; i < levelStylesCurrent.Length; i++)
            levelStylesCurrent[i].normal.background = levelStylesCurrent[i].hover.background = levelStylesCurrent[i].active.background = ((Texture2D)(lockT));
       
        shopButtonStyle.normal.background = ((Texture2D)(Resources.Load("textures/UI/商店按钮")));
        shopButtonStyle.hover.background = shopButtonStyle.active.background = ((Texture2D)(Resources.Load("textures/UI/商店按钮 按下")));

        genButtonStyle.normal.background = ((Texture2D)(Resources.Load("textures/UI/genButton_normal")));
        genButtonStyle.hover.background = genButtonStyle.active.background = ((Texture2D)(Resources.Load("textures/UI/genButton_press")));

        backButtonStyle.normal.background = ((Texture2D)(Resources.Load("textures/UI/选关界面-退出-亮")));
        backButtonStyle.hover.background = backButtonStyle.active.background = ((Texture2D)(Resources.Load("textures/UI/选关界面-退出-暗")));

        blackbuttonStyle.normal.background = ((Texture2D)(Resources.Load("textures/UI/blackScreen")));
        blackbuttonStyle.hover.background = ((Texture2D)(Resources.Load("textures/UI/blackScreen")));
        blackbuttonStyle.active.background = ((Texture2D)(Resources.Load("textures/UI/blackScreen")));

        selectLevelTexture1 = ((Texture)(Resources.Load("textures/UI/选关界面-底图")));
        loadingObj = ((GameObject)(Resources.Load("Prefabs/LoadingTip")));
        commonBg1 = ((Texture)(Resources.Load("textures/UI/通用背景")));
        genStyle.normal.background = ((Texture2D)(Resources.Load("textures/UI/选关界面-情报界面")));
        // Digit textures are named by their value, so numsT[d] comes from "textures/UI/d".
        for (int i = 0; i < 10; i++)
            numsT[i] = ((Texture)(Resources.Load("textures/UI/" + i)));
        

    }
    //查看更新后玩家能看到的关卡的游戏关卡按钮
    public virtual void unlockLogic()
    {
        // Repeats Update's unlock pass on demand, so a caller can refresh the level buttons after
        // "lastPlayLevel" changes without restarting the scene.
        lastPlayLevel = PlayerPrefs.GetInt("lastPlayLevel");
        for ( int i = lastPlayLevel; i >= 2; i--)
            levelStylesCurrent[i - 1] = levelStylesEnable[i - 1];
                
    }

    /// <summary>
    /// Releases textures loaded by intTextureResources and clears the references, then lets
    /// UnloadUnusedAssets free whatever else is unreferenced. Afterwards the shop, info and back
    /// styles have no background and numsT entries stay null until intTextureResources runs again.
    /// </summary>
    public virtual void unload()
    {
        Resources.UnloadAsset(selectLevelTexture1);
        Resources.UnloadAsset(currentLevelT);
        Resources.UnloadAsset(lockT);
        Resources.UnloadAsset(shopButtonStyle.normal.background);
        Resources.UnloadAsset(shopButtonStyle.hover.background);
        Resources.UnloadAsset(shopButtonStyle.active.background);
        Resources.UnloadAsset(genButtonStyle.normal.background);
        Resources.UnloadAsset(genButtonStyle.hover.background);
        Resources.UnloadAsset(genButtonStyle.active.background);
       
        Resources.UnloadAsset(backButtonStyle.normal.background);
        Resources.UnloadAsset(backButtonStyle.hover.background);
        Resources.UnloadAsset(backButtonStyle.active.background);
        Resources.UnloadAsset(blackbuttonStyle.active.background);
        Resources.UnloadAsset(blackbuttonStyle.hover.background);
        Resources.UnloadAsset(blackbuttonStyle.active.background);
        for (int i = 0; i < 10; i++)
        {
            Resources.UnloadAsset(numsT[i]);
            numsT[i]=null;
        }
            
        shopButtonStyle.normal.background = null;
        shopButtonStyle.hover.background = null;
        shopButtonStyle.active.background = null;
        genButtonStyle.normal.background = null;
        genButtonStyle.hover.background = null;
        genButtonStyle.active.background = null;
        backButtonStyle.normal.background = null;
        backButtonStyle.hover.background = null;
        backButtonStyle.active.background = null;
        selectLevelTexture1 = null;
        currentLevelT = null;
        lockT = null;
        Resources.UnloadUnusedAssets();
        Debug.Log("**************");
        
    }
}

/*
 * Shows three full-screen pictures in turn, advanced by one button. After the last picture it
 * makes sure level 2 is unlocked, switches to the level select object and frees the shared
 * background.
 */
using System;
using UnityEngine;

[Serializable]
public class appraise : MonoBehaviour
{
    private float sw;
    private float sh;
    public GUIStyle nextPageStyle;
    public GUIStyle overStyle;
    private Rect appraiseContentsRect;
    private Rect backButtonRect;
    private int picPointer;
    public Texture[] bgs = new Texture[3];
    public Texture commonBg;
    public GameObject selectLevelObj;
    private int lastPlayLevel;
    public virtual void Start()
    {
        picPointer = 0;
        sw = Screen.width;
        sh = Screen.height;
        backButtonRect = new Rect(0.875f*sw , 0.075f *sh, 0.09f*sw  , 0.07f*sh);
        
         //获取最后一次游戏玩的关卡
        lastPlayLevel = PlayerPrefs.GetInt("lastPlayLevel");
        Debug.Log("lastPlayLevel==="+lastPlayLevel);
    }

    public virtual void OnGUI()
    {
        GUI.DrawTexture(new Rect(0,0,sw, sh), commonBg);
        GUI.DrawTexture(new Rect(0,0,sw, sh), bgs[picPointer]);
        if (GUI.Button(backButtonRect, string.Empty, nextPageStyle))
        {
            picPointer++;
            // On the last picture, index 2, the button switches to overStyle's look.
            if (picPointer == 2)
            {
                nextPageStyle = overStyle;
            }

            if (picPointer > 2)
            {
                // Raises "lastPlayLevel" to 2 only when it is lower, so SelectLevel unlocks level
                // 2 without lowering progress already saved.
                if (lastPlayLevel <= 1)
                {
                    PlayerPrefs.SetInt("lastPlayLevel", 2);
                    PlayerPrefs.Save();
                 
                }
                selectLevelObj.active = true;
                gameObject.active = false;
                Resources.UnloadAsset(commonBg);
                commonBg = null;
                Resources.UnloadUnusedAssets ();
            }
        }

      
    }
}

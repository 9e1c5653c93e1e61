/*
 * Pause dialog that either quits to scene 0 or resumes play. Its Start adds the session's kill
 * count to the saved total. OnGUI draws a full-screen black texture, then the dialog art from this
 * object's GUITexture, then the two buttons.
 */
using System;
using UnityEngine;

[Serializable]
public class backMenu : MonoBehaviour
{
    public GUIStyle myStyle;
    public GUIStyle myStyle1;
    private float xScale;
    private float yScale;
    private float sw;
    private float sh;
    private Rect myStyleRect;
    private Rect myStyle1Rect;
    private Game gameScript;
    private GameObject gameObj;
    public GameObject PauseMenuObj;
    private Texture blackBg;
    private PauseMenu PauseMenuJs;
 
 
    public virtual void Start()
    {
        sw = Screen.width;
        sh = Screen.height;
        xScale = (sw - 800) / 800;
        yScale = (sh - 480) / 480;
        saveKilledEnemies();
        guiTexture.pixelInset = new Rect(0, 0, 0, 0);
        myStyleRect = new Rect(sw * 0.377f, sh * 0.53f, sw * 0.109f, sh * 0.072f);
        myStyle1Rect = new Rect(sw * 0.507f, sh * 0.53f, sw * 0.109f, sh * 0.072f);

        gameObj = GameObject.Find("game");
        gameScript = ((Game)(gameObj.GetComponent("Game")));

        // PauseMenuObj must be assigned, since the quit button calls its unloadtex.
        PauseMenuJs = ((PauseMenu)PauseMenuObj.GetComponent(typeof(PauseMenu)));

        blackBg=((Texture)(Resources.Load("textures/UI/blackScreen")));
    }

    public virtual void OnGUI()
    {


        if (gameObject.active)
        {
            GUI.DrawTexture(new Rect(0, 0, sw, sh), blackBg);
            GUI.DrawTexture(new Rect(sw * 0.29f, sh * 0.293f, sw * 0.413f, sh * 0.39f), guiTexture.texture);

            if (GUI.Button(myStyleRect, string.Empty, myStyle))
            {
                // Quitting loads scene 0, releases the pause menu's textures and then frees
                // unreferenced assets.
                Application.LoadLevel(0);
                Game.pause = false;
                PauseMenu.hideButtonFlags = false;
                if (Game.soundSwitch)
                {
                    Game.buttonClickMusic.Play();
                }
                gameObject.active = false;
                PauseMenuJs.unloadtex();
                Resources.UnloadUnusedAssets();
                
            }


            if (GUI.Button(myStyle1Rect, string.Empty, myStyle1))
            {
                Game.pauseId = 0;
                // Resumes at normal speed 1.
                Time.timeScale = 1;
                Game.gameState = true;
                Game.pauseState = false;
                Game.buttonState = false;
                GameObject.Find("BlackScreen").guiTexture.enabled = false;
                PauseMenu.hideButtonFlags = false;
                gameScript.revertMainMenuPic();
                if (Game.soundSwitch)
                {
                    Game.buttonClickMusic.Play();
                    // The game's music follows the sound switch: unmuted when sound is on, muted
                    // when it is off.
                    gameObj.audio.mute = false;
                }
                else
                {
                    gameObj.audio.mute = true;
                }
                Game.pause = false;               
                gameObject.active = false;
                Resources.UnloadUnusedAssets();

            }

        }
    }

    /// <summary>
    /// Stores the saved total plus this session's kills, resets the session count to 0 so nothing
    /// is added twice, and logs the new total; a saved 12 plus 3 kills stores 15.
    /// </summary>
    public virtual void saveKilledEnemies()
    {

        //保存击杀的敌人数量
        int ke = PlayerPrefs.GetInt("killedEnemies");
        int keTemp = ke + MainMenu.killedEnemies;

        PlayerPrefs.SetInt("killedEnemies", keTemp);
        PlayerPrefs.Save();

        MainMenu.killedEnemies = 0;

        Debug.Log("已经杀敌：===="+keTemp);
    }

}

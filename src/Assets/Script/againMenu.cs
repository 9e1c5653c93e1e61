/*
 * Shows a pause dialog over the game with two buttons. One reloads the current level; the other
 * resumes play by restoring the time scale, hiding the black screen and the pause menu, and muting
 * the game's music according to the sound switch. On its first activation it also adds the
 * session's kill count to the saved total.
 */
using System;
using UnityEngine;

[Serializable]
public class againMenu : MonoBehaviour
{
    public GUIStyle myStyle;
    public GUIStyle myStyle1;
    private int level;
    private float xScale;
    private float yScale;
    private float sw;
    private float sh;
    private Rect myStyleRect;
    private Rect myStyle1Rect;
    private GameObject gameObj;
    private Game gameScript;

    public virtual void Start()
    {
        sw = Screen.width;
        sh = Screen.height;
        xScale = (sw - 800) / 800;
        yScale = (sh - 480) / 480;
        level = Game.cLevel;


        // Start runs once per component, so this happens only on the first activation.
        saveKilledEnemies();
        guiTexture.pixelInset = new Rect(0, 0, 0, 0);

        myStyleRect = new Rect(sw * 0.377f, sh * 0.53f, sw * 0.109f, sh * 0.072f);
        myStyle1Rect = new Rect(sw * 0.507f, sh * 0.53f, sw * 0.109f, sh * 0.072f);

        gameObj = GameObject.Find("game");            
        gameScript = ((Game)(gameObj.GetComponent("Game")));
    }

    public virtual void OnGUI()
    {
        if (gameObject.active)
        {
            // The dialog art is the texture of this object's GUITexture, drawn through OnGUI at a
            // fixed fraction of the screen; Start zeroed its pixel inset.
            GUI.DrawTexture(new Rect(sw * 0.29f, sh * 0.293f, sw * 0.413f, sh * 0.39f), guiTexture.texture);

            if (GUI.Button(myStyleRect, string.Empty, myStyle))
            {
                                         
                // The level is read from the Game component at click time, not from the static
                // cLevel saved in Start.
                level = gameScript.currentLevel;
                Game.buttonState = false;
                Application.LoadLevel(level);
                Game.pause = false;
                if (Game.soundSwitch)
                {
                    Game.buttonClickMusic.Play();
                }
                gameObject.active = false;

            }


            if (GUI.Button(myStyle1Rect, string.Empty, myStyle1))
            {
                Game.pauseId = 0;
                Game.gameState = true;
                // Restores the game's own speed rather than 1, so the game resumes at the speed it
                // had been set to.
                Time.timeScale = gameScript.gameSpeed;
                Game.pauseState = false;
                Game.buttonState = false;
                GameObject.Find("BlackScreen").guiTexture.enabled = false;
                GameObject.Find("PauseMenu").gameObject.active = false;
                PauseMenu.hideButtonFlags = false;
                gameScript.revertMainMenuPic();
                if (Game.soundSwitch)
                {
                    Game.buttonClickMusic.Play();
                    gameObj.audio.mute = false;
                }
                else
                {
                    gameObj.audio.mute = true;
                }
                Game.pause = false;
                gameObject.active = false;

            }



        }
    }

	/// <summary>
	/// Adds MainMenu.killedEnemies to the saved "killedEnemies" total, then zeroes it so the same
	/// kills are not counted twice; a saved 30 plus 5 new kills stores 35.
	/// </summary>
	public virtual void saveKilledEnemies (){

		
													 
		int ke = PlayerPrefs.GetInt ("killedEnemies");
		int keTemp=ke+MainMenu.killedEnemies;
					 
		PlayerPrefs.SetInt ("killedEnemies", keTemp);
		PlayerPrefs.Save ();
					 
		MainMenu.killedEnemies = 0;
	}
}

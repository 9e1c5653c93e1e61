/*
 * Shows the defeat screen over the game. Start reads the current level, loads the textures and
 * sound, and lays out the rects as fractions of the screen size. While showGUI is set, OnGUI draws
 * a dim full-screen layer, the panel and two buttons every frame. The retry button reloads the
 * scene whose build index equals the level, and the other button hands over to selectLevelObj. On
 * level 12 neither button is drawn, and a coroutine switches to lv12endMenu after ten seconds.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class AnswerOver : MonoBehaviour {
	  public GUIStyle tryAgainStyle;
	  public GUIStyle backToManuStyle;
	  public Texture bg;
	  private int level;
	  private float sw;
	  private float sh;
	  private Rect tryAgainRect;
	  private Rect backToMenuRect;
	  private Rect bgRect;
	  public Texture blackScreenT;
	  public GameObject selectLevelObj;
	  public GameObject lv12endMenu;
	  private bool showGUI;
	public virtual void Start() {
		level = Game.cLevel;
		sw = Screen.width;
		sh = Screen.height;
		showGUI = true;
		// An inset of (-sw/2, -sh/2, sw, sh) stretches the GUITexture over the whole screen,
		// centred on its position.
		gameObject.guiTexture.pixelInset = new Rect(- sw / 2, - sh / 2, sw, sh);
		// Failing level 11 still stores 12 under lastPlayLevel, so progress reaches level 12 even
		// without a win.
		if (Game.cLevel == 11) PlayerPrefs.SetInt("lastPlayLevel",Game.cLevel+1);
		bg =  (Texture) Resources.Load("textures/UI/战斗失败");
		if (level==12) StartCoroutine(goToNextMenu());
		bgRect = new Rect(0.2f * sw, 0.25f * sh, 0.6f * sw, 0.4f * sh);
		tryAgainRect = new Rect(0.41f * sw, 0.45f * sh,0.18f * sw,0.08f * sh);
		backToMenuRect = new Rect(0.65f * sw, 0.54f * sh,0.1f * sw,0.08f * sh);
		blackScreenT = (Texture) Resources.Load("textures/UI/暂停后效果");
		tryAgainStyle.normal.background = (Texture2D) Resources.Load("textures/UI/再次挑战");
		tryAgainStyle.hover.background =  tryAgainStyle.active.background =  (Texture2D) Resources.Load("textures/UI/再次挑战-暗");
		backToManuStyle.normal.background = (Texture2D) Resources.Load("textures/UI/战斗失败-退出");
		backToManuStyle.hover.background = backToManuStyle.active.background = (Texture2D) Resources.Load("textures/UI/战斗失败-退出-暗");
		audio.clip = Resources.Load("sound/shibaiyinxiao") as AudioClip;
	}
	public virtual void OnGUI() {
		if (showGUI) {
			GUI.DrawTexture(new Rect(0, 0, sw, sh), blackScreenT);
			GUI.DrawTexture(bgRect,bg);
			if (level != 12) {
				if (GUI.Button(tryAgainRect, " ",tryAgainStyle)) {
				showGUI = false;
				// The level number is used directly as the scene build index.
				Application.LoadLevel(level);
				gameObject.active = false;
				Resources.UnloadUnusedAssets();
				if (audio.isPlaying) audio.Stop();
				Resources.UnloadAsset(bg);
				Resources.UnloadAsset(blackScreenT);
				bg = null;
				blackScreenT = null;
				Resources.UnloadUnusedAssets();
			}
			if (GUI.Button (backToMenuRect, " ",backToManuStyle)) {
				if (audio.isPlaying) audio.Stop();
				showGUI = false;
				selectLevelObj.active =true;
				gameObject.active =false;
				Resources.UnloadAsset(bg);
				Resources.UnloadAsset(blackScreenT);
				bg = null;
				blackScreenT = null;
				Resources.UnloadUnusedAssets();
			}
			}
			
		}
	}
	/// <summary>
	/// Adds the kills held in MainMenu.killedEnemies to the saved total, then zeroes the static
	/// counter so the same kills cannot be added a second time.
	/// </summary>
	public  virtual void saveKilledEnemies() {
		int v1 = PlayerPrefs.GetInt("killedEnemies");
		int newTotalKilled = v1+ MainMenu.killedEnemies;
		PlayerPrefs.SetInt("killedEnemies",newTotalKilled);
		PlayerPrefs.Save();
		MainMenu.killedEnemies = 0;
	}
	 public virtual IEnumerator goToNextMenu() {
		yield return new WaitForSeconds(10);
		lv12endMenu.active = true;
		gameObject.active = false;
		
	}
}

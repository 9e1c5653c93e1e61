/*
 * Shows the in-game pause menu: a black full-screen backdrop, a framed column of five buttons and,
 * on request, a full-screen help picture taken from the Game component on the object named game.
 * The static flags helppicFlag and hideButtonFlags choose what is drawn, while the static Game
 * fields pauseState and buttonState gate the restart and quit buttons. Those two buttons open
 * their own confirmation menus only while paused and while buttonState is clear, and flip
 * buttonState through updateSt. Return-to-game restores time scale, audio mute and pause state,
 * then hides the menu. Restart and unloadtex release the textures that Start loads.
 */
using UnityEngine;

[System.Serializable]
public class PauseMenu : MonoBehaviour
{
	public GUIStyle againStyle;
	public GUIStyle quitStyle;
	public GUIStyle helpStyle;
	public GUIStyle helpPicStyle;
	public GUIStyle soundStyle;
	public GUIStyle backStyle;
	public GUITexture agMenu;
	public GUITexture bkMenu;
	public GameObject volumeSetupObj;
	private GameObject gameObj;
	private Rect againRect;
	private Rect quitRect;
	private Rect helpRect;
	private Rect soundSwitchRect;
	private Rect backRect;
	private Rect bgRect;
	private Rect helppicRect;
	[System.NonSerialized]
	public static bool helppicFlag;
	[System.NonSerialized]
	public static bool hideButtonFlags;
	private float sw;
	private float sh;
	private bool flag = true;
	private Texture buttonBg;
	private Texture blackBg;
	private Game gameScript;

	public virtual void Start()
	{
		Screen.sleepTimeout = -1;
		this.sw = Screen.width;
		this.sh = Screen.height;
		hideButtonFlags = false;
		// Five rows sit 0.125 of the height apart, each 0.115 tall and centred across the width
		// (0.389 + 0.222 + 0.389 = 1); bgRect spans 0.147 to 0.874 of the height, framing the
		// column that runs from 0.206 to 0.821.
		this.againRect = new Rect(this.sw * 0.389f, this.sh * 0.206f, this.sw * 0.222f, this.sh * 0.115f);
		this.soundSwitchRect = new Rect(this.sw * 0.389f, this.sh * 0.331f, this.sw * 0.222f, this.sh * 0.115f);
		this.helpRect = new Rect(this.sw * 0.389f, this.sh * 0.456f, this.sw * 0.222f, this.sh * 0.115f);
		this.backRect = new Rect(this.sw * 0.389f, this.sh * 0.581f, this.sw * 0.222f, this.sh * 0.115f);
		this.quitRect = new Rect(this.sw * 0.389f, this.sh * 0.706f, this.sw * 0.222f, this.sh * 0.115f);
		this.bgRect = new Rect(this.sw * 0.332f, this.sh * 0.147f, this.sw * 0.338f, this.sh * 0.727f);
		this.helppicRect = new Rect(0F, 0F, this.sw, this.sh);
		this.blackBg = Resources.Load("textures/UI/blackScreen") as Texture;
		this.buttonBg = Resources.Load("textures/UI/选项框") as Texture;
		// Hover and active share the darker texture, so a button changes look only while pointed
		// at or pressed.
		this.againStyle.normal.background = Resources.Load("textures/UI/选项-重新游戏") as Texture2D;
		this.againStyle.hover.background = this.againStyle.active.background = Resources.Load("textures/UI/选项-重新游戏-暗") as Texture2D;
		this.helpStyle.normal.background = Resources.Load("textures/UI/选项-帮助") as Texture2D;
		this.helpStyle.hover.background = this.helpStyle.active.background = Resources.Load("textures/UI/选项-帮助-暗") as Texture2D;
		this.soundStyle.normal.background = Resources.Load("textures/UI/选项界面-声音-亮") as Texture2D;
		this.soundStyle.hover.background = this.soundStyle.active.background = Resources.Load("textures/UI/选项界面-声音-暗") as Texture2D;
		this.backStyle.normal.background = Resources.Load("textures/UI/选项-返回游戏") as Texture2D;
		this.backStyle.hover.background = this.backStyle.active.background = Resources.Load("textures/UI/选项-返回游戏-暗") as Texture2D;
		this.quitStyle.normal.background = Resources.Load("textures/UI/选项-退出") as Texture2D;
		this.quitStyle.hover.background = this.quitStyle.active.background = Resources.Load("textures/UI/选项-退出-暗") as Texture2D;
		this.gameObj = GameObject.Find("game");
		// Needs an active object named game that carries a Game component; OnGUI reads its hpPics,
		// hpPicTurn and gameSpeed.
		this.gameScript = (Game)this.gameObj.GetComponent("Game");
	}

	public virtual void OnGUI()
	{
		// Drawn first each frame so that the help picture and the buttons are layered on top of
		// it.
		GUI.DrawTexture(new Rect(0F, 0F, this.sw, this.sh), this.blackBg);
		if (helppicFlag)
		{
			GUI.DrawTexture(new Rect(0F, 0F, this.sw, this.sh), this.gameScript.hpPics[this.gameScript.hpPicTurn]);
			// The button covers the whole screen, so any click on the help picture closes it,
			// brings the buttons back and rewinds hpPicTurn to the first picture.
			if (GUI.Button(this.helppicRect, string.Empty, this.helpPicStyle))
			{
				helppicFlag = false;
				hideButtonFlags = false;
				this.gameScript.hpPicTurn = 0;
				if (Game.soundSwitch)
				{
					Game.buttonClickMusic.Play();
				}
			}
		}
		if (!hideButtonFlags)
		{
			GUI.DrawTexture(this.bgRect, this.buttonBg);
			if (GUI.Button(this.againRect, string.Empty, this.againStyle))
			{
				// updateSt flips buttonState to true here, so further restart or quit presses do
				// nothing until the help or back button clears it.
				if (Game.pauseState && (!Game.buttonState))
				{
					this.updateSt();
					this.agMenu.gameObject.active = true;
					helppicFlag = false;
					hideButtonFlags = true;
					// Each texture is unloaded and its reference nulled, and then
					// UnloadUnusedAssets frees whatever is no longer referenced; of the help
					// pictures, only the current one at hpPicTurn is released.
					Resources.UnloadAsset(this.gameScript.hpPics[this.gameScript.hpPicTurn]);
					Resources.UnloadAsset(this.buttonBg);
					Resources.UnloadAsset(this.againStyle.normal.background);
					Resources.UnloadAsset(this.againStyle.hover.background);
					Resources.UnloadAsset(this.againStyle.active.background);
					Resources.UnloadAsset(this.helpStyle.normal.background);
					Resources.UnloadAsset(this.helpStyle.hover.background);
					Resources.UnloadAsset(this.helpStyle.active.background);
					Resources.UnloadAsset(this.soundStyle.normal.background);
					Resources.UnloadAsset(this.soundStyle.hover.background);
					Resources.UnloadAsset(this.soundStyle.active.background);
					Resources.UnloadAsset(this.backStyle.normal.background);
					Resources.UnloadAsset(this.backStyle.hover.background);
					Resources.UnloadAsset(this.backStyle.active.background);
					Resources.UnloadAsset(this.quitStyle.normal.background);
					Resources.UnloadAsset(this.quitStyle.hover.background);
					Resources.UnloadAsset(this.quitStyle.active.background);
					this.gameScript.hpPics[this.gameScript.hpPicTurn] = null;
					this.buttonBg = null;
					this.againStyle.normal.background = null;
					this.againStyle.hover.background = null;
					this.againStyle.active.background = null;
					this.helpStyle.normal.background = null;
					this.helpStyle.hover.background = null;
					this.helpStyle.active.background = null;
					this.soundStyle.normal.background = null;
					this.soundStyle.hover.background = null;
					this.soundStyle.active.background = null;
					this.backStyle.normal.background = null;
					this.backStyle.hover.background = null;
					this.backStyle.active.background = null;
					this.quitStyle.normal.background = null;
					this.quitStyle.hover.background = null;
					this.quitStyle.active.background = null;
					Resources.UnloadUnusedAssets();
				}
				if (Game.soundSwitch)
				{
					Game.buttonClickMusic.Play();
				}
			}
			if (GUI.Button(this.helpRect, string.Empty, this.helpStyle))
			{
				// flag starts true: the first press only flips it, the second flips it back and
				// also closes both confirmation menus and clears buttonState, and so on
				// alternately. Every press then shows the help picture in place of the buttons.
				if (this.flag)this.flag = !this.flag; else
				{
					this.flag = !this.flag;
					this.agMenu.gameObject.active = false;
					this.bkMenu.gameObject.active = false;
					Game.buttonState = false;
				}
				helppicFlag = true;
				hideButtonFlags = true;
				if (Game.soundSwitch)
				{
					Game.buttonClickMusic.Play();
				}
			}
			if (GUI.Button(this.soundSwitchRect, string.Empty, this.soundStyle))
			{
				this.volumeSetupObj.active = true;
				// Deactivating this object stops its OnGUI until something activates it again.
				this.gameObject.active = false;
			}
			if (GUI.Button(this.backRect, string.Empty, this.backStyle))
			{
				// Resumes play, with the time scale going back to the game's gameSpeed rather than
				// 1 and the pause statics cleared.
				Game.pauseId = 0;
				Game.gameState = true;
				Time.timeScale = this.gameScript.gameSpeed;
				Game.pauseState = false;
				Game.buttonState = false;
				// GameObject.Find sees only active objects, so this relies on the object named
				// PauseMenu still being active at this point.
				GameObject.Find("PauseMenu").gameObject.active = false;
				hideButtonFlags = false;
				this.gameScript.revertMainMenuPic();
				if (Game.soundSwitch)
				{
					Game.buttonClickMusic.Play();
					// The audio mute on the game object follows Game.soundSwitch in both branches.
					this.gameObj.audio.mute = false;
				}
				else
				{
					this.gameObj.audio.mute = true;
				}
				Game.pause = false;
				this.gameObject.active = false;
				Resources.UnloadUnusedAssets();
			}
			if (GUI.Button(this.quitRect, string.Empty, this.quitStyle))
			{
				// Unlike restart, this leaves the menu textures loaded and deactivates this object
				// straight away.
				if (Game.pauseState && (!Game.buttonState))
				{
					this.updateSt();
					this.bkMenu.gameObject.active = true;
					helppicFlag = false;
					this.gameObject.active = false;
					hideButtonFlags = true;
					Resources.UnloadUnusedAssets();
				}
				if (Game.soundSwitch)
				{
					Game.buttonClickMusic.Play();
				}
			}
		}
	}

	public virtual void updateSt()
	{
		// Toggles rather than sets, so each call reverses the one before it.
		Game.buttonState = !Game.buttonState;
	}

	public virtual void unloadtex()
	{
		// Only Start loads these textures, so after this the frame and buttons draw without images
		// unless Start runs on a new instance.
		Resources.UnloadAsset(this.gameScript.hpPics[this.gameScript.hpPicTurn]);
		Resources.UnloadAsset(this.buttonBg);
		Resources.UnloadAsset(this.againStyle.normal.background);
		Resources.UnloadAsset(this.againStyle.hover.background);
		Resources.UnloadAsset(this.againStyle.active.background);
		Resources.UnloadAsset(this.helpStyle.normal.background);
		Resources.UnloadAsset(this.helpStyle.hover.background);
		Resources.UnloadAsset(this.helpStyle.active.background);
		Resources.UnloadAsset(this.soundStyle.normal.background);
		Resources.UnloadAsset(this.soundStyle.hover.background);
		Resources.UnloadAsset(this.soundStyle.active.background);
		Resources.UnloadAsset(this.backStyle.normal.background);
		Resources.UnloadAsset(this.backStyle.hover.background);
		Resources.UnloadAsset(this.backStyle.active.background);
		Resources.UnloadAsset(this.quitStyle.normal.background);
		Resources.UnloadAsset(this.quitStyle.hover.background);
		Resources.UnloadAsset(this.quitStyle.active.background);
		this.gameScript.hpPics[this.gameScript.hpPicTurn] = null;
		this.buttonBg = null;
		this.againStyle.normal.background = null;
		this.againStyle.hover.background = null;
		this.againStyle.active.background = null;
		this.helpStyle.normal.background = null;
		this.helpStyle.hover.background = null;
		this.helpStyle.active.background = null;
		this.soundStyle.normal.background = null;
		this.soundStyle.hover.background = null;
		this.soundStyle.active.background = null;
		this.backStyle.normal.background = null;
		this.backStyle.hover.background = null;
		this.backStyle.active.background = null;
		this.quitStyle.normal.background = null;
		this.quitStyle.hover.background = null;
		this.quitStyle.active.background = null;
		Debug.Log("unlode tex pu");
	}
}

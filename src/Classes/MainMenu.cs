/*
 * Draws the title-screen buttons with immediate-mode GUI and routes each press to the level-select
 * menu on this same object, to the scene named positon, to an exit menu, or to the volume menu.
 * Start seeds first-run volume defaults and sizes every button as a fraction of the screen. Update
 * unlocks level button styles up to the last level played, as stored in PlayerPrefs, while
 * initLevelButtonStyleFlage is set. Gameplay starts either directly by scene index behind a
 * loading prefab, or through the pay menu, with the chosen level kept in a static field.
 */
using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour
{
	public GUIStyle startButtonStyle;
	public GUIStyle musicVolumeStyle;
	public GUIStyle netPosStyle;
	public GUIStyle aboutStyle;
	public GUIStyle moreGameStyle;
	private Rect startButtonRect;
	private Rect musicVolumeRect;
	private Rect netPosStyleRect;
	private Rect aboutStyleRect;
	private Rect moreGameStyleRect;
	public GameObject selectLevelMenu;
	public GameObject setUpVolumeMenu;
	public GameObject exitMenu;
	private WWW www;
	public GUITexture payMenu;
	public Material startMatieral;
	private int num;
	private bool isLoading;
	private float menuOn;
	private float animationLength;
	private float sw;
	private float sh;
	[System.NonSerialized]
	private static bool isPlayAnimation;
	private int lastPlayLevel;
	private bool isShowPlayButton = true;
	public bool initLevelButtonStyleFlage = true;
	public GUIStyle[] levelStylesDisable = new GUIStyle[12];
	public GUIStyle[] levelStylesEnable = new GUIStyle[12];
	public GUIStyle[] levelStylesCurrent = new GUIStyle[12];
	public GUIStyle quitStyle;
	private Rect quitStyleRect;
	[System.NonSerialized]
	public static int killedEnemies;
	private Texture selectLevelTexture;
	public Texture ixrimexTexture;
	public bool showixrimex;
	public Texture heiTexture;
	private GameObject loadingObj;
	[System.NonSerialized]
	public static int levelSelectNum;

	public virtual void Start()
	{
		this.setDefultMusicVolum();
		this.num = 0;
		Screen.sleepTimeout = -1;
		this.isLoading = false;
		// Read once so that startSplashScreen can wait exactly one clip length; this needs an
		// Animation component with a clip on this object.
		this.animationLength = animation.clip.length;
		this.sw = Screen.width;
		this.sh = Screen.height;
		this.showixrimex = true;
		this.selectLevelTexture = Resources.Load("textures/UI/选关界面") as Texture;
		this.loadingObj = Resources.Load("Prefabs/LoadingTip") as GameObject;
		// Rects are fixed once from the screen size; on 800x480 the start button is (320, 264,
		// 160, 36), and the three centre rows step down by 0.1 of the height.
		this.startButtonRect = new Rect(this.sw * 0.4f, this.sh * 0.55f, this.sw * 0.2f, this.sh * 0.075f);
		this.netPosStyleRect = new Rect(this.sw * 0.4f, this.sh * 0.65f, this.sw * 0.2f, this.sh * 0.075f);
		this.musicVolumeRect = new Rect(this.sw * 0.4f, this.sh * 0.75f, this.sw * 0.2f, this.sh * 0.075f);
		this.aboutStyleRect = new Rect(this.sw * 0.1f, this.sh * 0.85f, this.sw * 0.07f, this.sh * 0.075f);
		this.moreGameStyleRect = new Rect(this.sw * 0.7f, this.sh * 0.85f, this.sw * 0.2f, this.sh * 0.075f);
		this.quitStyleRect = new Rect(this.sw * 0.85f, this.sh * 0.05f, this.sw * 0.1f, this.sh * 0.075f);
	}

	public virtual void Update()
	{
		if (this.initLevelButtonStyleFlage)
		{
			this.lastPlayLevel = PlayerPrefs.GetInt("lastPlayLevel");
			// Copies enabled styles for levels 2 up to lastPlayLevel; with 4, indices 3, 2 and 1
			// change while index 0, level 1, keeps its inspector style. A stored 0 or 1, including
			// the default 0 for a missing key, changes nothing.
			for (int i = this.lastPlayLevel; i >= 2; i--)
			{
				this.levelStylesCurrent[i - 1] = this.levelStylesEnable[i - 1];
			}
			this.initLevelButtonStyleFlage = false;
		}
	}

	public virtual void OnGUI()
	{
		if (GUI.Button(this.startButtonRect, string.Empty, this.startButtonStyle))
		{
			// Turns this object's own surface into the level-select background and disables only
			// this component, so these buttons stop drawing while selectLevelMenu takes over.
			this.gameObject.renderer.material.mainTexture = this.selectLevelTexture;
			if (Game.soundSwitch)
			{
				Game.buttonClickMusic.Play();
			}
			this.selectLevelMenu.active = true;
			this.enabled = false;
			PlayerPrefs.SetInt("isJKOpen", 1);
			PlayerPrefs.Save();
			Resources.UnloadUnusedAssets();
		}
		if (GUI.Button(this.netPosStyleRect, string.Empty, this.netPosStyle))
		{
			if (Game.soundSwitch)
			{
				Game.buttonClickMusic.Play();
			}
			PlayerPrefs.SetInt("isJKOpen", 1);
			PlayerPrefs.Save();
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("positon");
		}
		if (GUI.Button(this.quitStyleRect, string.Empty, this.quitStyle))
		{
			this.exitMenu.active = true;
		}
		if (GUI.Button(this.musicVolumeRect, string.Empty, this.musicVolumeStyle))
		{
			this.setUpVolumeMenu.active = true;
			this.gameObject.active = false;
			PlayerPrefs.SetInt("isJKOpen", 1);
			PlayerPrefs.Save();
			Resources.UnloadUnusedAssets();
		}
	}

	public virtual System.Collections.IEnumerator startSplashScreen(int level)
	{
		// Waits one intro-animation length, sets the static isPlayAnimation flag, which outlives
		// the scene change, then loads the scene by build index.
		yield return new WaitForSeconds(this.animationLength);
		isPlayAnimation = true;
		Application.LoadLevel(level);
	}

	public virtual void loadPayMenu(int levelNumber)
	{
		// Static so the pay menu can read the chosen level after this object is deactivated.
		levelSelectNum = levelNumber;
		this.gameObject.active = false;
		this.payMenu.gameObject.active = true;
	}

	public virtual void loadLevel(int levelNumber)
	{
		UnityEngine.Object.Instantiate(this.loadingObj, Vector3.zero, this.loadingObj.transform.rotation);
		Application.LoadLevel(levelNumber);
	}

	public virtual void setDefultMusicVolum()
	{
		string str = PlayerPrefs.GetString("musicFirstSetUp");
		// GetString gives an empty string for a missing key, so this runs only on first launch;
		// the marker written below stops later launches from resetting volumes the player changed.
		if ((str == null) || string.Empty.Equals(str))
		{
			PlayerPrefs.SetFloat("musicVolume", 0.5f);
			PlayerPrefs.SetFloat("bgMusicVolume", 0.5f);
			messageCarrier.musicVolume = 0.5f;
			messageCarrier.bgMusicVolume = 0.5f;
			PlayerPrefs.SetString("musicFirstSetUp", "set");
			PlayerPrefs.Save();
		}
	}

	public virtual System.Collections.IEnumerator setWait()
	{
		yield return new WaitForSeconds(3F);
	}

	public virtual System.Collections.IEnumerator OpenURL()
	{
		string url = "http://wapgame.example/hd/yx?CAF=YOUR_CAF_ID";
		this.www = new WWW(url);
		yield return this.www;
	}
}

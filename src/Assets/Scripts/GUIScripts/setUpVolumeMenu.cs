/*
 * Volume settings screen drawn with immediate-mode GUI. Start loads the two saved volumes from
 * PlayerPrefs into the static messageCarrier fields, and two sliders edit those fields every
 * frame. Update feeds bgMusicVolume to the "game" object's audio, so changes are heard live. The
 * OK button saves both values, applies musicVolume to towers found by tag and to the game's
 * sounds, then swaps this menu for MainMenuObj.
 */
using UnityEngine;

public class setUpVolumeMenu : MonoBehaviour
{
	/// <summary>
	/// Screen size is cached once in Start, and every rect is a fraction of it.
	/// </summary>
	private float sw, sh;
	public GUIStyle musicStyle;
	public GUIStyle musicBgStyle;

	private Rect musicVolumeRect;
	private Rect bgMusicVolumeRect;
	private Rect OkButtonRect;

	public GUIStyle OkButtonStyle;
	
	public GameObject MainMenuObj;
	
	public Texture musicSetupBg;
	public Texture bg;
	
	private MainMenu MainMenuJs;
	
	private GameObject gameObj; //如果场景中存在game的话就会有这个 否则为null
	private Game gameJs; //如果场景中存在game的话 加载完毕再赋值
	
	public void Start()
	{
		sw = Screen.width;
		sh = Screen.height;
		
		// Example: on an 800 x 480 screen the OK button sits at x 520, y 144 and measures 48 x
		// 38.4 pixels.
		OkButtonRect = new Rect(sw * 0.65f,sh*0.3f,sw*0.06f,sh*0.08f);
		musicVolumeRect = new Rect (sw*0.41f,sh*0.465f,sw*0.283f,sh*0.05f);
		bgMusicVolumeRect = new Rect (sw*0.41f,sh*0.630f,sw*0.283f,sh*0.05f);
		
		//以前的值
		messageCarrier.musicVolume = PlayerPrefs.GetFloat("musicVolume");
		// PlayerPrefs.GetFloat returns 0 for a key never saved, so on a first run both volumes
		// start at 0.
		messageCarrier.bgMusicVolume = PlayerPrefs.GetFloat("bgMusicVolume");
		
		gameObj = GameObject.Find("game");
		if(gameObj) gameJs = gameObj.GetComponent(typeof(Game)) as Game; //不一定有这货 所以不一定有这货的js
		
		initDatas();
	}

	public void Update()
	{
		if(gameObj) gameObj.audio.volume = messageCarrier.bgMusicVolume;
	}
	
	public void OnGUI ()
	{
		GUI.DrawTexture(new Rect(0,0,sw,sh),bg);
		GUI.DrawTexture(new Rect(sw/4,sh/4,sw/2,sh/2),musicSetupBg);
		
		// The upper slider (musicVolumeRect) writes bgMusicVolume and the lower one
		// (bgMusicVolumeRect) writes musicVolume, each in the range 0 to 1.
		messageCarrier.bgMusicVolume = GUI.HorizontalSlider(musicVolumeRect,messageCarrier.bgMusicVolume,0,1,musicBgStyle,musicStyle);
		messageCarrier.musicVolume = GUI.HorizontalSlider(bgMusicVolumeRect,messageCarrier.musicVolume,0,1,musicBgStyle,musicStyle);
		
		if(GUI.Button(OkButtonRect,string.Empty,OkButtonStyle))
		{
			PlayerPrefs.SetFloat("musicVolume",messageCarrier.musicVolume);
			PlayerPrefs.SetFloat("bgMusicVolume",messageCarrier.bgMusicVolume);		
			
			PlayerPrefs.Save();	
			
			setupTowerVolume();
			
			// Deactivating this object stops its OnGUI, so the menu disappears as MainMenuObj
			// comes back.
			gameObject.active = false;
			MainMenuObj.active = true;
			
			Resources.UnloadUnusedAssets(); //清除没用的内存	
		}
	}
	
	public void initDatas()
	{
		//设置声音控制器的样式
		{
			musicStyle.normal.background = Resources.Load("textures/UI/声音界面-滑块") as Texture2D;
			musicStyle.border.left = 3; //左右两边不伸缩
			musicStyle.border.right = 3; //左右两边不伸缩
			musicStyle.padding.left = 5;
			musicStyle.padding.right = 5;
			
			musicStyle.margin.top = 4;
			musicStyle.margin.bottom = 4;
			
			musicStyle.margin.left = 4;
			musicStyle.margin.right = 4;
			
			musicStyle.overflow.top = 1;
			musicStyle.overflow.bottom = -3; //留出来绘制滑动条		
			
			musicStyle.fixedHeight = 20;
		}
		
		//设置声音控制器背景样式
		{
			musicBgStyle.normal.background = Resources.Load("textures/UI/声音界面-滑杆") as Texture2D;
			
			musicBgStyle.border.left = 3; //左右两边不伸缩
			musicBgStyle.border.right = 3; //左右两边不伸缩
			musicBgStyle.padding.left = -1;
			musicBgStyle.padding.right = -1;
			 
			musicBgStyle.margin.top = 4;
			musicBgStyle.margin.bottom = 4;
			
			musicBgStyle.margin.left = 4;
			musicBgStyle.margin.right = 4;
			
			musicBgStyle.overflow.top = -2;
			musicBgStyle.overflow.bottom = -3;
			
			musicBgStyle.fixedHeight = 16;
		}
		
		bg = Resources.Load("textures/UI/通用背景") as Texture;
		musicSetupBg = Resources.Load("textures/UI/musicSetupBg") as Texture;
		
		OkButtonStyle.normal.background = OkButtonStyle.hover.background = OkButtonStyle.active.background = Resources.Load("textures/UI/x") as Texture2D; 
	}
	
	//处理塔的 音量
	public void setupTowerVolume()
	{
		// FindGameObjectsWithTag throws for a tag missing from the Tag Manager. Each tower found
		// also needs an AudioSource on itself or a child.
		string[] arry = new string[] {"tower","tower2","tower_lv2","tower_lv3","totem_lv2","totem_lv3","tower3Lv1","tower3Lv2","tower3Lv3","tower4Lv1","tower4Lv2","tower4Lv3"};
		foreach(string i in arry)
		{
			GameObject[] towers = GameObject.FindGameObjectsWithTag(i);
			if(towers.Length > 0)
			{
				foreach(GameObject tower in towers)
				{
					AudioSource audioJs = tower.GetComponentInChildren(typeof(AudioSource)) as AudioSource;
					audioJs.volume = messageCarrier.musicVolume;
				}
			}
		}
		
		if(gameJs) gameJs.setupSoundVolume(); //去设置子弹音量			
	}
}

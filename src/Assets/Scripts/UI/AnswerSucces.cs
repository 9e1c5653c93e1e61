/*
 * Shows the victory screen and records the win. Awake finds the Game component, saves unlock
 * progress and kill totals, builds the rects and textures, splits each score into decimal digits
 * and updates the bomb-plane stock in PlayerPrefs. OnGUI then draws every number digit by digit
 * from numsT each frame, with confirm and restart buttons below. Level 11 instead shows a special
 * screen that leads into level 12, and level 12 switches to winEndMenu after ten seconds.
 * Persistent progress goes through PlayerPrefs keys that the defeat screen also writes.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class AnswerSucces : MonoBehaviour {    
    public GUIStyle nextLevelStyle;
    public GUIStyle restartStyle;
	  //战斗胜利后的分数
	  private Game gameJs;

	public GUITexture selectLevelTexture;
	private MainMenu MainMenu;
	
	/// <summary>
	/// Two background layers filled by initTexture: index 0 is drawn over the full screen, and
	/// index 1 as the centred panel.
	/// </summary>
	private Texture[] bgT = new Texture[2];
	private int nextLevel;
	private int level;
	/// <summary>
	/// These initializers read the screen size once, and initRects reads it again before any rect
	/// is built.
	/// </summary>
	private float sw = Screen.width;
	private float sh = Screen.height;
	
	/// <summary>
	/// Each pair of arrays below holds one on-screen number. The int array keeps its decimal digits
	/// with the most significant digit at index 0, and the Rect array gives one slot per digit,
	/// left to right.
	/// </summary>
	public Rect[] powerLeftNumRects = new Rect[5];
	private int[] powerLeftNums = new int[5];
	
	private Rect[] levelAddScoreNumRects = new Rect[4];
	private int[] levelAddScoreNums = new int[4];
	
	private Rect[] healthLeftNumRects = new Rect[3];
	private int[] healthLeftNums = new int[3];
	
	private Rect[] thisLevelScoreNumRects = new Rect[5];
	private int[] thisLevelScoreNums = new int[5];
	
	private Rect[] enemyKilledScoreNumRects = new Rect[4];
	private int[] enemyKilledScoreNums = new int[4];
	
	private Rect[] powerEncouragementNumRects = new Rect[3];
	
	private int[] powerEncouragementNums = new int[3];
	
	private Rect[] totalKilledNumRects = new Rect[5];
	private int[] totalKilledNums = new int[5];
	
	private Rect[] positionScoreNumRects = new Rect[8];
	private int[] positionScoreNums = new int[8];
	
	private Rect ensureBtRect;
	private Rect quitBtRect;
	/// <summary>
	/// Digit textures indexed by the digit value 0 to 9; every entry of a digit array is used as an
	/// index into this array.
	/// </summary>
	public Texture[] numsT = new Texture[10];

	public Texture winBg;
	public GUIStyle xStyle=new GUIStyle();
	//针对Lv9的特殊显示
	public Texture commonBg;
	public Texture especialFailT;
	public GUIStyle goToLastLevelStyle=new GUIStyle();

    //Lv9的特殊显示对应Object
	public GameObject missionMenuObj;
	public GameObject selectLevelMenuObj;

	public GameObject winEndMenu; 
	private bool showGUI;
    public virtual void Awake() {
		gameJs = (Game)GameObject.Find("game").GetComponent(typeof(Game));
		level = Game.cLevel;
		// On the final level the win screen stays for ten seconds before goToWinEndMenu swaps in
		// winEndMenu; OnGUI never draws the buttons for level 12.
		if(level==12) StartCoroutine(goToWinEndMenu());
	    
        /*保存存档之二：保存解锁进度*/
        saveLastLevelNum();
		
		showGUI = true;
		// The order matters. saveKilledEnemies must run before initNums, so the total-kills
		// display already includes this level. initNums also persists the new career score, so
		// running it again would add the score twice.
		saveKilledEnemies();
		initRects();
		initTexture();
		initNums ();
		Debug.Log("level=="+level);
		Debug.Log("InitshowGUI="+showGUI);
		// Most levels deduct the bomb planes used from the saved stock right away. Levels 2, 8, 11
		// and 12 skip this step: level 11 stores its count, and level 12 deducts both counts. For
		// example, 2 planes used on level 11 and 1 on level 12 take 3 from currentTotalBombPlane.
		if (level != 2&&level!=8&&level !=11&&level !=12) {
			if (gameJs.bombUseTimes>0) {
				PlayerPrefs.SetInt("currentTotalBombPlane",PlayerPrefs.GetInt("currentTotalBombPlane")-gameJs.bombUseTimes);
				PlayerPrefs.Save();
			}
		}
		
		audio.volume =  messageCarrier.musicVolume;
		if(level==11){
			PlayerPrefs.SetInt("Lv9BombPlaneUseTimes",gameJs.bombUseTimes);
			PlayerPrefs.Save();
		}
		if(level==12){
			PlayerPrefs.SetInt("currentTotalBombPlane",PlayerPrefs.GetInt("currentTotalBombPlane")-(PlayerPrefs.GetInt("Lv9BombPlaneUseTimes")+gameJs.bombUseTimes));
			PlayerPrefs.Save();
		}

		
	}
	
	/// <summary>
	/// Level 11 gets its own screen with a single button. The button preselects level 12 in the
	/// mission menu and loads its data, then hides this object and unloads the special texture.
	/// Every other level draws the score panel.
	/// </summary>
	public virtual void OnGUI() {	
		if (level==11) {
			GUI.DrawTexture(new Rect(0,0,sw,sh),commonBg);
			GUI.DrawTexture(new Rect(0.2f*sw,0.3f*sh,0.6f*sw,0.35f*sh),especialFailT);
			if (GUI.Button(new Rect(0.4f*sw,0.55f*sh,sw*0.15f,0.08f*sh),string.Empty,goToLastLevelStyle)) {
				missionMenu mmJs = (missionMenu)missionMenuObj.GetComponent(typeof(missionMenu));
				// selectLv is static, so it is set on the type before loadLevelData runs on the
				// instance.
				missionMenu.selectLv =12;
				mmJs.loadLevelData(12);
				level = 12;
                missionMenuObj.active = true;
				enabled = false;
				gameObject.active = false;
				Resources.UnloadAsset(especialFailT);
				especialFailT = null;
				Resources.UnloadUnusedAssets();
			}
		}else{
		if (showGUI) {
					GUI.DrawTexture(new Rect(0,0,sw,sh),bgT[0]);
			    	GUI.DrawTexture(new Rect(0.15f*sw,0.15f*sh,0.7f*sw,0.7f*sh),bgT[1]);
			// Each digit is drawn as its own texture, numsT[d], in its slot rect. Taking % 10 in
			// initNums keeps every digit of a non-negative value within numsT's range.
			GUI.DrawTexture(powerLeftNumRects[0],this.numsT[powerLeftNums[0]]);
			GUI.DrawTexture(powerLeftNumRects[1],this.numsT[powerLeftNums[1]]);
			GUI.DrawTexture(powerLeftNumRects[2],this.numsT[powerLeftNums[2]]);
			GUI.DrawTexture(powerLeftNumRects[3],this.numsT[powerLeftNums[3]]);
			GUI.DrawTexture(powerLeftNumRects[4],this.numsT[powerLeftNums[4]]);
				
			GUI.DrawTexture(levelAddScoreNumRects[0],this.numsT[levelAddScoreNums[0]]);
			GUI.DrawTexture(levelAddScoreNumRects[1],this.numsT[levelAddScoreNums[1]]);
			GUI.DrawTexture(levelAddScoreNumRects[2],this.numsT[levelAddScoreNums[2]]);
			GUI.DrawTexture(levelAddScoreNumRects[3],this.numsT[levelAddScoreNums[3]]);
				
			GUI.DrawTexture(healthLeftNumRects[0],this.numsT[healthLeftNums[0]]);
			GUI.DrawTexture(healthLeftNumRects[1],this.numsT[healthLeftNums[1]]);
			GUI.DrawTexture(healthLeftNumRects[2],this.numsT[healthLeftNums[2]]);
			
			GUI.DrawTexture(thisLevelScoreNumRects[0],this.numsT[thisLevelScoreNums[0]]);
			GUI.DrawTexture(thisLevelScoreNumRects[1],this.numsT[thisLevelScoreNums[1]]);
			GUI.DrawTexture(thisLevelScoreNumRects[2],this.numsT[thisLevelScoreNums[2]]);
			GUI.DrawTexture(thisLevelScoreNumRects[3],this.numsT[thisLevelScoreNums[3]]);
			GUI.DrawTexture(thisLevelScoreNumRects[4],this.numsT[thisLevelScoreNums[4]]);
			
			GUI.DrawTexture(enemyKilledScoreNumRects[0],this.numsT[enemyKilledScoreNums[0]]);
			GUI.DrawTexture(enemyKilledScoreNumRects[1],this.numsT[enemyKilledScoreNums[1]]);
			GUI.DrawTexture(enemyKilledScoreNumRects[2],this.numsT[enemyKilledScoreNums[2]]);
			GUI.DrawTexture(enemyKilledScoreNumRects[3],this.numsT[enemyKilledScoreNums[3]]);
			
			GUI.DrawTexture(totalKilledNumRects[0],this.numsT[totalKilledNums[0]]);
			GUI.DrawTexture(totalKilledNumRects[1],this.numsT[totalKilledNums[1]]);
			GUI.DrawTexture(totalKilledNumRects[2],this.numsT[totalKilledNums[2]]);
			GUI.DrawTexture(totalKilledNumRects[3],this.numsT[totalKilledNums[3]]);
			GUI.DrawTexture(totalKilledNumRects[4],this.numsT[totalKilledNums[4]]);
			
			GUI.DrawTexture(positionScoreNumRects[0],this.numsT[positionScoreNums[0]]);
			GUI.DrawTexture(positionScoreNumRects[1],this.numsT[positionScoreNums[1]]);
			GUI.DrawTexture(positionScoreNumRects[2],this.numsT[positionScoreNums[2]]);
			GUI.DrawTexture(positionScoreNumRects[3],this.numsT[positionScoreNums[3]]);
			GUI.DrawTexture(positionScoreNumRects[4],this.numsT[positionScoreNums[4]]);
			GUI.DrawTexture(positionScoreNumRects[5],this.numsT[positionScoreNums[5]]);
			GUI.DrawTexture(positionScoreNumRects[6],this.numsT[positionScoreNums[6]]);
			GUI.DrawTexture(positionScoreNumRects[7],this.numsT[positionScoreNums[7]]);
			}        
			
		// Buttons appear only while showGUI is true. Each click clears the flag first, so the
		// panel and buttons stop drawing from the next frame on.
		if (level!=12 && showGUI ) { 
			if ( GUI.Button(ensureBtRect,string.Empty,nextLevelStyle)) {
				showGUI = false;
				Debug.Log("SetshowGUI="+showGUI);
				selectLevelTexture.gameObject.active = true;				
				audio.clip = null;
				gameObject.active = false;
				Resources.UnloadUnusedAssets();				
			}
			if ( GUI.Button(quitBtRect,  " ",restartStyle)) {
				showGUI = false;
				Debug.Log("SetshowGUI="+showGUI);
				Application.LoadLevel(0);
				Resources.UnloadUnusedAssets();	
			}
		}
		}	
	}
	
	/// <summary>
	/// Advances the saved unlock progress. A missing key reads as 0 and is set to level+1.
	/// Otherwise the value only moves forward when the saved level is not past this one and level+1
	/// stays below 13. For example, winning level 5 stores 6 when 4 is saved but leaves an 8
	/// unchanged; winning level 12 stores nothing unless the key was 0.
	/// </summary>
	public  virtual void saveLastLevelNum() {
		nextLevel = level+1;
		int lastLevel = PlayerPrefs.GetInt("lastPlayLevel");
		 if (lastLevel == 0) {
			PlayerPrefs.SetInt("lastPlayLevel",nextLevel);
		}
		else if (lastLevel <=level&& nextLevel < 13) {
			PlayerPrefs.SetInt("lastPlayLevel",nextLevel);
		}
		PlayerPrefs.Save();
	}
	
	/*保存存档之二已杀敌数*/
	public  virtual void saveKilledEnemies() {
		// initNums reads back the total written here for the total-kills digits.
		int v1 = PlayerPrefs.GetInt("killedEnemies");
		int result = v1+gameJs.killedEnemies;
		PlayerPrefs.SetInt("killedEnemies",result);
		PlayerPrefs.Save();
		MainMenu.killedEnemies = 0;
	}
	/*初始化各种显示的rect*/
	public  virtual void initRects() {
		sw = Screen.width;
		sh = Screen.height;
		float height;
		float width;
		height = 0.0415f*sh;
		width = 0.01875f*sw;
		// The two button hit areas sit side by side at 0.729 of the screen height.
		ensureBtRect = new Rect(0.556f*sw,0.729f*sh,0.1f*sw,0.08f*sh);
		quitBtRect = new Rect(0.706f*sw,0.729f*sh,0.1f*sw,0.08f*sh);
		
		powerLeftNumRects[0] = new Rect(0.35625f*sw,0.3645f*sh,width,height);
		powerLeftNumRects[1] = new Rect(0.35625f*sw+width,0.3645f*sh,width,height);
		powerLeftNumRects[2] = new Rect(0.35625f*sw+2*width,0.3645f*sh,width,height);
		powerLeftNumRects[3] =  new Rect(0.35625f*sw+3*width,0.3645f*sh,width,height);
		powerLeftNumRects[4] = new Rect(0.35625f*sw+4*width,0.3645f*sh,width,height);
		
		levelAddScoreNumRects[0] = new Rect(0.625f*sw,0.3645f*sh,width,height);
		levelAddScoreNumRects[1] = new Rect(0.625f*sw+width,0.3645f*sh,width,height);
		levelAddScoreNumRects[2] = new Rect(0.625f*sw+2*width,0.3645f*sh,width,height);
		levelAddScoreNumRects[3] = new Rect(0.625f*sw+3*width,0.3645f*sh,width,height);
		
		healthLeftNumRects[0] = new Rect(0.35625f*sw,0.49f*sh,width,height);
		healthLeftNumRects[1] = new Rect(0.35625f*sw+width,0.49f*sh,width,height);
		healthLeftNumRects[2] = new Rect(0.35625f*sw+2*width,0.49f*sh,width,height);
		
		thisLevelScoreNumRects[0] = new Rect(0.625f*sw,0.49f*sh,width,height);
		thisLevelScoreNumRects[1] = new Rect( 0.625f*sw+width,0.49f*sh,width,height);
		thisLevelScoreNumRects[2] = new Rect(0.625f*sw+2*width,0.49f*sh,width,height);
		thisLevelScoreNumRects[3] = new Rect(0.625f*sw+3*width,0.49f*sh,width,height);
		thisLevelScoreNumRects[4] = new Rect(0.625f*sw+4*width,0.49f*sh,width,height);
		
		enemyKilledScoreNumRects[0] = new Rect(0.35625f*sw,0.604f*sh,width,height);
		enemyKilledScoreNumRects[1] = new Rect(0.35625f*sw+width,0.604f*sh,width,height);
		enemyKilledScoreNumRects[2] = new Rect(0.35625f*sw+2*width,0.604f*sh,width,height);
		enemyKilledScoreNumRects[3] = new Rect(0.35625f*sw+3*width,0.604f*sh,width,height);
		
		powerEncouragementNumRects[0] = new Rect(0.625f*sw,0.604f*sh,width,height);
		powerEncouragementNumRects[1] = new Rect(0.625f*sw+width,0.604f*sh,width,height);;
		powerEncouragementNumRects[2] = new Rect(0.625f*sw+2*width,0.604f*sh,width,height);;
		
		totalKilledNumRects[0] = new Rect(0.3375f*sw,0.719f*sh,width,height);
		totalKilledNumRects[1] = new Rect(0.3375f*sw+width,0.719f*sh,width,height);
		totalKilledNumRects[2] = new Rect(0.3375f*sw+2*width,0.719f*sh,width,height);
		totalKilledNumRects[3] = new Rect( 0.3375f*sw+3*width,0.719f*sh,width,height);
		totalKilledNumRects[4] = new Rect(0.3375f*sw+4*width,0.719f*sh,width,height);
		
		positionScoreNumRects[0] =new Rect(0.3375f*sw,0.775f*sh,width,height);
		positionScoreNumRects[1] =new Rect(0.3375f*sw+width,0.775f*sh,width,height);
		positionScoreNumRects[2] =new Rect(0.3375f*sw+2*width,0.775f*sh,width,height);
		positionScoreNumRects[3] =new Rect(0.3375f*sw+3*width,0.775f*sh,width,height);
		positionScoreNumRects[4] =new Rect(0.3375f*sw+4*width,0.775f*sh,width,height);
		positionScoreNumRects[5] =new Rect(0.3375f*sw+5*width,0.775f*sh,width,height);
		positionScoreNumRects[6] =new Rect(0.3375f*sw+6*width,0.775f*sh,width,height);
		positionScoreNumRects[7] =new Rect(0.3375f*sw+7*width,0.775f*sh,width,height);
	}
	/*初始化与显示有关各种纹理*/
	public  virtual void initTexture() {
		bgT[0] =  (Texture) Resources.Load("textures/UI/暂停后效果");
		bgT[1] = (Texture) Resources.Load("textures/UI/战斗胜利底图");

     
	// Digit textures are named by their digit, so numsT[j] holds the image for j.
	for (int j = 0; j < 10; j++) {
			this.numsT[j] = (Texture) Resources.Load("textures/UI/" + j);
	}
	nextLevelStyle.normal.background =nextLevelStyle.hover.background=nextLevelStyle.active.background= (Texture2D) Resources.Load("textures/UI/战斗胜利效-确认");
	restartStyle.normal.background = restartStyle.hover.background=restartStyle.active.background= (Texture2D) Resources.Load("textures/UI/战斗胜利效-退出");
	commonBg =(Texture) Resources.Load("textures/UI/通用背景");
	especialFailT =(Texture) Resources.Load("textures/UI/特殊失败-第九关");	
	goToLastLevelStyle.normal.background=goToLastLevelStyle.hover.background=goToLastLevelStyle.active.background=(Texture2D) Resources.Load("textures/UI/进入终极篇");

	}
	/*初始化所有与战场有关的数字显示，*/
	public  virtual void initNums() {
		//剩余的蛙力点数
		int v1 = gameJs.playersWood;
		// Each digit comes from dividing by the place value and taking % 10, so only the lowest
		// five digits show: 123456 displays as 23456, and 42 as 00042.
		this.powerLeftNums[0] = (v1 / 10000) % 10;
		this.powerLeftNums[1] = (v1/1000) %10;
		this.powerLeftNums[2] = (v1/ 100) % 10;
		this.powerLeftNums[3] = (v1 / 10) % 10;
		this.powerLeftNums[4] = v1 % 10;
		
		int levelAddScore = gameJs.levelAddScore;
		this.levelAddScoreNums[0] = (levelAddScore/ 1000) % 10;
		this.levelAddScoreNums[1] = (levelAddScore/ 100) % 10;
		this.levelAddScoreNums[2] = (levelAddScore/ 10) % 10;
		
		this.levelAddScoreNums[3] = levelAddScore % 10;
		
		int v2 = gameJs.baseHealth;
		this.healthLeftNums [0] = (v2 / 100) % 10;
		this.healthLeftNums [1] = (v2 / 10) % 10;
		this.healthLeftNums [2] = v2 % 10;
		
		int v3 = gameJs.playerScore;
		this.enemyKilledScoreNums[0] = (v3 / 1000) % 10;
		this.enemyKilledScoreNums[1] = (v3 / 100) % 10;
		this.enemyKilledScoreNums[2] = (v3 / 10) % 10;
		this.enemyKilledScoreNums[3] = v3 % 10;
		
		// The level score is half of playersWood, plus 1.5 times health, plus the player score,
		// plus twice the level bonus, truncated to an int. For example, 1200, 80, 350 and 100 give
		// 600 + 120 + 350 + 200 = 1270, shown as 01270.
		int thislevelScore = (int)(0.5f * v1 + 1.5f * v2 + v3 + 2 * levelAddScore);
		this.thisLevelScoreNums[0] = (thislevelScore / 10000) % 10;
		this.thisLevelScoreNums[1] = ( thislevelScore / 1000) % 10;
		this.thisLevelScoreNums[2] = ( thislevelScore/ 100) % 10;
		this.thisLevelScoreNums[3] = (thislevelScore / 10) % 10;
		this.thisLevelScoreNums[4] = thislevelScore % 10;

		int v4 = gameJs.powerEncouragement;
		Debug.Log("powerEncouragement=="+v4);
	this.powerEncouragementNums[0] = (v4 / 100) % 10;
	      
	this.powerEncouragementNums[1] = (v4/ 10) % 10;
	this.powerEncouragementNums[2] = v4 % 10;

		int v5 = PlayerPrefs.GetInt("killedEnemies");   //显示玩家的全部击杀数
				 // This value is read after saveKilledEnemies has run in Awake, so it already
				 // counts this level's kills.
				 this.totalKilledNums[0] = (v5 / 10000) % 10;
				
				 this.totalKilledNums[1] = (v5 / 1000) % 10;
				
				 this.totalKilledNums[2] = (v5 / 100) % 10;
				
				 this.totalKilledNums[3] = (v5 / 10) % 10;
				
				this.totalKilledNums[4] = v5 % 10;

		// This call writes the new career total to PlayerPrefs, so every call to initNums adds
		// thislevelScore to the saved score once more.
		int positionScore = caculatePositionScore(thislevelScore);
				this.positionScoreNums[0] = (positionScore / 10000000) % 10;
				this.positionScoreNums[1] = (positionScore / 1000000) % 10;
				this.positionScoreNums[2] = (positionScore / 100000) % 10;
				this.positionScoreNums[3] = (positionScore / 10000) % 10;
				this.positionScoreNums[4] = (positionScore / 1000) % 10;
				this.positionScoreNums[5] = (positionScore / 100) % 10;
				this.positionScoreNums[6] = (positionScore / 10) % 10;
				this.positionScoreNums[7] = positionScore % 10;

		setLastLevelPlayerWoods(v1);
	}
	/*计算战斗生涯积分，当前战场成绩加上以前的积分*/
		public  virtual int caculatePositionScore(int thisLevelScore) {
			// A missing key reads as 0, so the first win stores just this level's score. The eight
			// display slots show the lowest eight digits of the sum.
			int positionScore = PlayerPrefs.GetInt("positionScore");
		    int result= positionScore + thisLevelScore;
		 PlayerPrefs.SetInt("positionScore",result);
		 PlayerPrefs.Save();
			 return result;	
		}
	// 胜利战斗获得的蛙力点数存储
	public  virtual void setLastLevelPlayerWoods(int LastLevelPlayerWoods) {
		 PlayerPrefs.SetInt("LastLevelPlayerWoods",LastLevelPlayerWoods);
		 PlayerPrefs.Save();
	}
	/// <summary>
	/// Waits ten seconds of scaled time, then activates winEndMenu and deactivates this object,
	/// which stops its OnGUI.
	/// </summary>
	public  virtual IEnumerator goToWinEndMenu() {
		yield return new WaitForSeconds(10);
		winEndMenu.active = true;
		gameObject.active = false;
		
	}
}

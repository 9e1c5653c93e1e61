/*
 * Runs one level of a tower-defence game as one Unity component. Start copies the level number
 * into static state, parses tankSetupString into a spawn queue, loads textures and sounds, lays
 * out the HUD and removes a random number of "shitou"-tagged objects, which are what towers get
 * built on. Update turns a touch or click into one camera ray and hands it to three handlers in
 * turn: tower selection, building, and the floating sell/upgrade buttons. It also spawns queued
 * enemies and starts the win check once a second. OnGUI draws the HUD and stores the chosen build
 * type, which the next ray hit consumes.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Game : MonoBehaviour
{
    /// <summary>
    /// When resetDataSwitch is on, Start writes this value to the "currentTotalBombPlane"
    /// PlayerPrefs key before reading the key back, so it becomes the starting bomb plane count.
    /// </summary>
    public int testBomb;

    /// <summary>
    /// Checked once in Start; when set, it overwrites five PlayerPrefs keys before the bomb plane
    /// count is loaded.
    /// </summary>
    public bool resetDataSwitch;
	
	/// <summary>
	/// Each towerNSwitch does two things. In initResources it picks the normal or grey button
	/// style, and in OnGUI it must be true for the matching build button to act.
	/// </summary>
	public bool tower1Switch;
	
	public bool tower2Switch;
	
	public bool tower3Switch;
	
	public bool tower4Switch;
	
	/// <summary>
	/// Time of the last once-per-second tick in Update; the win check, digit refresh, button hiding
	/// and affordability refresh all run only on that tick.
	/// </summary>
	private float repeatInvokeMethodTimer;
	
	/// <summary>
	/// initTankWave adds one per spawnable queue entry on top of any Inspector value rather than
	/// resetting it; adjustWin treats zero or less as the win condition.
	/// </summary>
	public int enemiesLeft;
	
	/// <summary>
	/// Copied into Time.timeScale at Start, after unpausing and when closing the menu; the speed
	/// button switches it between 1 and 2.
	/// </summary>
	public float gameSpeed = 1;
	
	public GameObject tank1;

	public GameObject tank2;

	public GameObject tank3;

	public GameObject tank4;

	public GameObject enemy_5;

	public GameObject enemy_6;

	public GameObject enemy_7;

	public GameObject bossPrefab;

	public GameObject bossPrefab2;
	
	public GameObject bossPrefab3;

	/// <summary>
	/// Each element is a comma-separated list of enemy codes parsed by initTankWave. For example,
	/// "1,1,0,2" queues 1,1,0,2 and adds three to enemiesLeft, because code 0 is only a pause
	/// marker.
	/// </summary>
	public String[] tankSetupString = new String[10];

	/// <summary>
	/// Replaced by a fresh array of clip names in initResources before it is read.
	/// </summary>
	private UnityScript.Lang.Array backGroundMusicsStr = new UnityScript.Lang.Array(new System.Object[10]);

	private bool doubleClickedFlage = false;
	
	/// <summary>
	/// Static, so other scripts share it; OnGUI draws the HUD only while it is true, and the main
	/// menu button toggles it.
	/// </summary>
	[System.NonSerialized]
	public static bool gameState = true;
	
	[System.NonSerialized]
	public static bool myGameState = true;

	public GameObject towerObj;

	public GameObject towerObjLv2;

	public GameObject towerObjLv3;

	public GameObject totemObj;

	public GameObject totemObjLv2;

	public GameObject totemObjLv3;

	public GameObject tower3Lv1;
	
	public GameObject tower3Lv2;
	
	public GameObject tower3Lv3;
	
	public GameObject tower4Lv1;

	public GameObject tower4Lv2;

	public GameObject tower4Lv3;

	public GameObject bombPlanePrefab = null;

	/// <summary>
	/// Looked up from the scene object named "bombPlane" in Start.
	/// </summary>
	private bombPlane bombPlaneJs;
	
	public GameObject diBiao;
	
	public int currentLevel;

	private Vector3 startPos;

	private Vector3 startPos1;

	private Vector3 startPos2;

	private Vector3 startPos3;

	private float spawnTime;

	/// <summary>
	/// Whole seconds since the last spawn; the int cast truncates, so 2.9 seconds counts as 2.
	/// </summary>
	private int spawnTimeLeft;

	private GameObject[] enemys;

    /// <summary>
    /// Interval between queue entries, compared against the truncated spawnTimeSeconds counter.
    /// With 2.5, a spawn happens only once 3 whole seconds have passed. Boss entries overwrite it
    /// with bossProductTime.
    /// </summary>
    public float spawnTimeSeconds = 2;

	public float spawnDegressionTime = 0.12f;

	public float minSpawnTime = 0.8f;

	/// <summary>
	/// Current phase for productControl: true while producing, false while idle.
	/// </summary>
	private bool product = true;
	
	/// <summary>
	/// Alternates between a producing phase and an idle phase. The current phase lasts
	/// productCtrTem seconds from timeCountForProductEnemy. When it runs out, the phase flips and
	/// the next length is set: productCtrProduct + productAdd for producing, productCtrIdle −
	/// productMinus for idle (11 or 9 with the defaults). The timer restarts, and the spawn
	/// interval shrinks by spawnDegressionTime. The floor check happens before subtracting, so with
	/// a value equal to minSpawnTime, such as 0.8, one more step still runs and it ends at 0.68.
	/// </summary>
	public virtual void productControl(){
		if(Time.time > timeCountForProductEnemy + productCtrTem){
			product = !product;
			if(product){
				productCtrTem = productCtrProduct + productAdd;
			}else{
				productCtrTem = productCtrIdle - productMinus;
			}
			timeCountForProductEnemy = Time.time;
			if(spawnTimeSeconds >= minSpawnTime){
				spawnTimeSeconds -= spawnDegressionTime;
			}
		}
	}

	private bool myPauseState = false;

	/// <summary>
	/// Length in seconds of the current productControl phase; starts at 10 until the first flip
	/// sets it from the product or idle values.
	/// </summary>
	private int productCtrTem = 10;

	private GameObject[] shiTous;

	public int base_enemy1_ShangHai;

	public int base_enemy2_ShangHai;

	public int base_enemy3_ShangHai;

	public int base_enemy5_ShangHai;

	public int base_enemy6_ShangHai;

	public int base_enemy7_ShangHai;

	public int productCtrProduct = 10;

	public int productCtrIdle = 10;

	public int productAdd = 1;

	public int productMinus = 1;

	public int luZhangTotal = 10;

	public int aoeTotal = 10;

	public float roadObstacleTime = 30;

	public float aoeSkillTime = 20;

	public bool isRandomProductEnemy;

	public int totalEnemy;

	public int enemy_1_times;

	public int enemy_2_times;

	public int enemy_3_times;

	public int enemy_4_times;

	public int enemy_5_times;

	public int enemy_6_times;

	public int enemy_7_times;

	public int boss_times;

	public int boss_times2;

	public int boss_times3;

	/// <summary>
	/// After a boss entry (codes 8, 9, 10) spawns, this replaces spawnTimeSeconds, so every later
	/// spawn uses this interval.
	/// </summary>
	public int bossProductTime;

	/// <summary>
	/// Spawn queue of integer codes: 0 resets the spawn timer without spawning, 1 to 7 map to the
	/// enemy prefabs, and 8 to 10 map to the three boss prefabs. The cursor is the field i.
	/// </summary>
	public UnityScript.Lang.Array waveFormation;

	public int levelScore;

	/// <summary>
	/// Spent by building and upgrading and refunded by selling. nextPicWood splits it into decimal
	/// digits for the HUD.
	/// </summary>
	public int playersWood = 100;

	public int towerCost = 50;

	public int totemCost = 100;

	public int tower3Cost = 200;

	public int tower4Cost = 400;

	/// <summary>
	/// Drawn as three digits; Update ends the level as a loss once it drops to zero or below.
	/// </summary>
	public int baseHealth = 50;

	public int playerScore;

	/// <summary>
	/// Set in Start from the level number: 50 on level 2, otherwise (cLevel − 1) × 100.
	/// </summary>
	public int levelAddScore;

	/// <summary>
	/// Set in Start to (cLevel − 1) × 50, so level 1 gets 0 and level 4 gets 150.
	/// </summary>
	public int powerEncouragement;

	public int towerUpToLevel2NeedWood = 50;

	public int towerUpToLevel3NeedWood = 100;

	public int totemUpToLevel2NeedWood = 100;

	public int totemUpToLevel3NeedWood = 200;

	public int tower3UpToLevel2NeedWood = 100;

	public int tower3UpToLevel3NeedWood = 200;

	public int tower4UpToLevel2NeedWood = 100;

	public int tower4UpToLevel3NeedWood = 200;

	/// <summary>
	/// List prices used by Awake only to derive sale refunds, not when building.
	/// </summary>
	public float towerLv1Price = 50;

	public float towerLv2Price = 100;

	public float towerLv3Price = 200;

	public float totemLv1Price = 100;

	public float totemLv2Price = 200;

	public float totemLv3Price = 400;

	public float tower3Lv1Price = 100;

	public float tower3Lv2Price = 200;

	public float tower3Lv3Price = 400;

	public float tower4Lv1Price = 100;

	public float tower4Lv2Price = 200;

	public float tower4Lv3Price = 400;

	/// <summary>
	/// Awake multiplies prices by these rebates and truncates. Only the first one is applied to the
	/// totem, tower3 and tower4 prices.
	/// </summary>
	public float towerLv1PriceRebate = 0.5f;

	public float towerLv2PriceRebate = 0.4f;

	public float towerLv3PriceRebate = 0.3f;

	/// <summary>
	/// Exclusive upper bound for the random number of "shitou" objects Start destroys. With
	/// leastTowerNum 2 and rMinusNum 5, between 2 and 4 are removed.
	/// </summary>
	public int rMinusNum;

	public int leastTowerNum;

	/// <summary>
	/// Build type chosen in OnGUI ("tower", "totem", "tower3", "tower4"); touchOrMouse consumes it
	/// on the next hit and clears it to an empty string.
	/// </summary>
	private string objectToPlaceNm;

	/// <summary>
	/// Shared by showUpdateButton and touchOrMouse; each raycast overwrites it, and both read it
	/// within the same call.
	/// </summary>
	private RaycastHit hit;

	private RaycastHit hitTem;

	private Vector3 placementPos;

	/// <summary>
	/// Both objects are found by name in initResources, moved beside a tapped tower by
	/// resetUSButton, and parked at (-100,-100,-100) by hideUSButton.
	/// </summary>
	public GameObject salseButtonObj;

	public GameObject updateButtonObj;

	private int tower1currentLevel = 1;

	private int tower2currentLevel = 1;

	public int inc;

	public GUIStyle pauseStyle;

	/// <summary>
	/// Indexed by addGameSpeedStyleMark: 0 at normal speed, 1 at double speed.
	/// </summary>
	public GUIStyle[] addGameSpeedStyles = new GUIStyle[2];

	public GUIStyle[] pauseStyles = new GUIStyle[2];

	/// <summary>
	/// Kept in step with gameSpeed by the speed button in OnGUI so the right texture shows.
	/// </summary>
	private int addGameSpeedStyleMark;

	public GUIStyle leftPageButtonStyle;

	private GUIStyle towerBtn = new GUIStyle();

	private GUIStyle totemBtn = new GUIStyle();

	private GUIStyle towerBtn3 = new GUIStyle();

	private GUIStyle towerBtn4 = new GUIStyle();

	/// <summary>
	/// These start as empty Texture objects and are replaced with loaded assets in initResources;
	/// powerInspector swaps the T1 and T2 variants on the button styles.
	/// </summary>
	private Texture towerBtnT1 = new Texture();

	private Texture towerBtnT2 = new Texture();

	private Texture totemBtnT1 = new Texture();

	private Texture totemBtnT2 = new Texture();

	private Texture towerBtn3T1 = new Texture();

	private Texture towerBtn3T2 = new Texture();

	private Texture towerBtn4T1 = new Texture();

	private Texture towerBtn4T2 = new Texture();

	private GUIStyle towerBtnGrey = new GUIStyle();

	private GUIStyle totemBtnGrey = new GUIStyle();

	private GUIStyle towerBtn3Grey = new GUIStyle();

	private GUIStyle towerBtn4Grey = new GUIStyle();

	public GUIStyle bombPlaneStyle;

	/// <summary>
	/// Loaded in initResources; the bomb button starts with index 2, blinkBombButton alternates 0
	/// and 1, and initCurrentTotalBombPlaneNums chooses between them.
	/// </summary>
	public Texture[] bombPlaneButtonTs = new Texture[3];

	private Rect bombPlaneButtonRect;

	private Rect bombPlaneNum1Rect;

	private Rect bombPlaneNum2Rect;

	/// <summary>
	/// Nine textures loaded in initResources. showUpdateButton uses 0 to 3 for an affordable
	/// upgrade of tower families one to four, 4 to 7 for the same families when unaffordable, and 8
	/// at the top level.
	/// </summary>
	public Texture[] updateLevelTexture = new Texture[9];

	public GUIStyle openButtonBarStyle;

	public GUIStyle openButtonBarStyle1;

	public GUIStyle openButtonBarStyle2;

	public GUIStyle mainMenuStyle;

	public GUIStyle shopStyle;

	public GUIStyle[] mainMenuStyles = new GUIStyle[2];

	public GUIStyle blankPic = new GUIStyle();

	/// <summary>
	/// Digit textures indexed 0 to 9 by the health and wood digit fields.
	/// </summary>
	public Texture[] numsPic = new Texture[10];

	public Texture[] numsPic2 = new Texture[10];

	public Texture[] leftEnemiesTexture = new Texture[2];

	public Texture handleTip;

	public AudioSource win_music;

	public AudioSource fail_music;

	[System.NonSerialized]
	public static AudioSource buttonClickMusic;

	public AudioSource build;

	public AudioSource select_tower1_music;

	public AudioSource moneyNotEnough;

	public AudioClip currentLevelBgMusic;

	public GameObject buttonClickMusicObj;

	public GameObject missionMenuObj;

	private missionMenu missionMenuJs;

	[System.NonSerialized]
	public static bool pauseState;

	/// <summary>
	/// Static copy of currentLevel set in Start; levels 2, 8, 11 and 12 have special handling for
	/// bomb planes, tutorials and the ending.
	/// </summary>
	[System.NonSerialized]
	public static int cLevel;

	[System.NonSerialized]
	public static bool soundSwitch;

	[System.NonSerialized]
	public static bool isShowHelppicFlag;

	/// <summary>
	/// Static pause flag toggled by pauseMethod; while true, Update skips spawning, the win check
	/// and the loss check.
	/// </summary>
	[System.NonSerialized]
	public static bool pause;

	public GameObject agMenu;

	public GameObject bkMenu;

	public GameObject loseGUI;

	public GameObject pauseMenu;

	public GameObject winGUI;

	private bool isShowUpdateButtonFlag;

	private GameObject temTowerObject;

	private bool sourceNotEnoughTip;

	private bool sourceNotEnoughTipTime;

	/// <summary>
	/// Tag of the last tapped tower, set by showUpdateButton; salseTemple picks the refund from it.
	/// </summary>
	private string buttonAction = "";

	/// <summary>
	/// Set before adjustWin yields, so the copies started on later ticks skip the win sequence
	/// while the first copy waits.
	/// </summary>
	private bool isRingSuccess;

	/// <summary>
	/// Makes the fail music start only once even if the loss branch in Update runs again.
	/// </summary>
	private bool isRingFail;

	/// <summary>
	/// Whether the bottom and right button bars are on screen; the bar toggle in OnGUI flips it and
	/// slides the bars.
	/// </summary>
	private bool isShowAllButton = true;

	/// <summary>
	/// Hides the HUD while a build choice is pending (OCGUI) and during help screens; the pause and
	/// speed bar is gated separately.
	/// </summary>
	private bool isShowGUI = true;

	private bool helppicFlag;

	private bool isInitTTENumFlag;

	/// <summary>
	/// Computed by showUpdateButton; USButtonRayDetect runs updateTemple only while it is true, so
	/// top-level towers and unaffordable upgrades do nothing.
	/// </summary>
	private bool updateActionFlag;

	/// <summary>
	/// Turns on the animated hand pointer drawn in OnGUI at handleTipRect.
	/// </summary>
	public bool showHandTip;

	/// <summary>
	/// Start time of the current productControl phase.
	/// </summary>
	public float timeCountForProductEnemy;

	[System.NonSerialized]
	public static bool tiShiState;

	[System.NonSerialized]
	public static bool buttonState;

	/// <summary>
	/// Hundreds, tens and ones digits of baseHealth from nextPicHealth.
	/// </summary>
	private int gt1;

	private int gt2;

	private int gt3;

	public Texture health;

	public Texture jiangZhang;

	/// <summary>
	/// Digits of playersWood from nextPicWood; wt1 is the ten-thousands digit.
	/// </summary>
	private int wt1;

	private int wt2;

	private int wt3;

	private int wt4;

	private int wt5;

	/// <summary>
	/// Help pictures indexed by hpPicTurn; initResources loads only index 0.
	/// </summary>
	public Texture[] hpPics = new Texture[4];

	public int hpPicTurn;

	[System.NonSerialized]
	public static float sw;

	[System.NonSerialized]
	public static float sh;

	private Rect towersButtonRect;

	private Rect tower1PositionRect;

	private Rect tower2PositionRect;

	private Rect tower3PositionRect;

	private Rect tower4PositionRect;

	private Rect pauseButtonRect;

	private Rect leftPageButtonPositionRect;

	private Rect rightPageButtonPositionRect;

	private Rect openButtonBarRect;

	private Rect mainMenuRect;

	private Rect helppicRect;

	public Rect[] leftEnemiesTexturesRect = new Rect[2];

	private Rect addGameSpeedRect;

	private Rect shopRect;

	private Rect bottomButtonRect;

	private Rect bottomButtonRect2;

	private Rect rightButtonRect;

	private Rect handleTipRect;

	/// <summary>
	/// Sale refunds computed once in Awake from price × rebate and truncated to int.
	/// </summary>
	private int tower1SalsePrice;

	private int tower2SalsePrice;

	private int tower3SalsePrice;

	private int totem1SalsePrice;

	private int totem2SalsePrice;

	private int totem3SalsePrice;

	private int tower3Lv1SalsePrice;

	private int tower3Lv2SalsePrice;

	private int tower3Lv3SalsePrice;

	private int tower4Lv1SalsePrice;

	private int tower4Lv2SalsePrice;

	private int tower4Lv3SalsePrice;

	/// <summary>
	/// Vertical position of the hand pointer as a fraction of screen height, kept between
	/// handMoveTop and handMoveBottom.
	/// </summary>
	private float moveHandParam;

	/// <summary>
	/// 0 moves the pointer up toward handMoveTop, 1 moves it down toward handMoveBottom.
	/// </summary>
	private int handMoveDirectionSign;

	private float timer = -1f;

	private Camera mCamera;

	private gestureZoomCtrl gz;

	/// <summary>
	/// Computes the sale refunds before Start from the Inspector prices. With the defaults, tower
	/// levels 1, 2 and 3 refund 50×0.5 = 25, 100×0.4 = 40 and 200×0.3 = 60. A level-3 totem refunds
	/// 400×0.5 = 200.
	/// </summary>
	public virtual void Awake (){
		tower1SalsePrice = (int)(towerLv1Price * towerLv1PriceRebate);
		tower2SalsePrice = (int)(towerLv2Price * towerLv2PriceRebate);
		tower3SalsePrice = (int)(towerLv3Price * towerLv3PriceRebate);
		totem1SalsePrice = (int)(totemLv1Price * towerLv1PriceRebate);
		totem2SalsePrice = (int)(totemLv2Price * towerLv1PriceRebate);
		totem3SalsePrice = (int)(totemLv3Price * towerLv1PriceRebate);
		tower3Lv1SalsePrice = (int)(tower3Lv1Price * towerLv1PriceRebate);
		tower3Lv2SalsePrice = (int)(tower3Lv2Price * towerLv1PriceRebate);
		tower3Lv3SalsePrice = (int)(tower3Lv3Price * towerLv1PriceRebate);
		tower4Lv1SalsePrice = (int)(tower4Lv1Price * towerLv1PriceRebate);
		tower4Lv2SalsePrice = (int)(tower4Lv2Price * towerLv1PriceRebate);
		tower4Lv3SalsePrice = (int)(tower4Lv3Price * towerLv1PriceRebate);
	}
	
	/// <summary>
	/// Coroutine started from Update once a second. It acts only when all counted enemies are gone,
	/// the base still has health, and the win has not already started. Several copies can overlap,
	/// because each may wait before the flags it sets stop later copies.
	/// </summary>
	public virtual System.Collections.IEnumerator  adjustWin (){
		if(enemiesLeft <= 0 && baseHealth > 0 && !isRingSuccess){
			// Levels 2 and 8 end with a scripted sequence: show tanks, then a bomb plane grant,
			// then waiting for the player to release the bombers.
			if(cLevel == 2 || cLevel == 8){
				// tankCounterForShow starts at 5, so the first five ticks after the win condition
				// each spawn one show tank. It is tank1 on level 2 and bossPrefab3 on level 8,
				// with isShow set so it has 50000 health and gives nothing.
				if(tankCounterForShow > 0){
					initOneTank(cLevel == 2 ? tank1: bossPrefab3 , true);
					tankCounterForShow = tankCounterForShow -1;
				}else{
					// Runs on exactly one tick: the counter goes from 0 to -1, so the bomb plane
					// is granted once and this block is skipped afterwards.
					if(tankCounterForShow > -1){
						planeBombFlag = true;
						tankCounterForShow = tankCounterForShow - 1;
						// Inside this branch cLevel is 2 or 8, so this tutorial step (blinking
						// button, hand tip, pause, locking the pause and menu buttons) runs only
						// on level 2.
						if(cLevel <= 2){
							StartCoroutine_Auto(blinkBombButton());
							showHandTip = true;
							pauseMethod();
							planeButtonSwitch = false;
						}
						currentTotalBombPlane = currentTotalBombPlane + 1;
						// Passing true forces the bomb button into its usable textures and sets
						// planeBombFlag, even on levels 2 and 8 where the button is otherwise
						// locked.
						initCurrentTotalBombPlaneNums(true);
					}
					// planeBombReleaseFlag is public and is not set in this class; until something
					// sets it, each tick falls through without finishing the level.
					if(planeBombReleaseFlag){
						isRingSuccess = true;
						showHandTip = false;
						// The 3-second wait lets the bombing play out before objects are
						// destroyed; isRingSuccess is already set, so overlapping copies skip
						// this.
						yield return new WaitForSeconds(3);
						destroyGameObjects();
						AnswerSucces winJs =  winGUI.GetComponent(typeof(AnswerSucces)) as AnswerSucces;
						winJs.enabled = true;
						winGUI.gameObject.active = true;
						audio.Stop();
						enabled = false;
					}
				}
			}else if(cLevel == 11){
				// On level 11 the bomb plane in the scene is repositioned and enabled. Then
				// objects are destroyed, the loaded sound is put on winGUI's AudioSource,
				// baseHealth is set to 0 and winGUI is shown.
				isRingSuccess = true;
				GameObject bombPlaneObj = GameObject.Find("bombPlane");
				bombPlane bombPlaneJs = bombPlaneObj.GetComponent(typeof(bombPlane)) as bombPlane;
				bombPlaneJs.bombEffectOffsetTop = 4;
				bombPlaneJs.bombEffectOffsetBottom = -4;
				bombPlaneJs.flyDistTem = 2;
				Vector3 planePos = bombPlaneJs.gameObject.transform.position;
				// transform.position returns a copy of a struct, so each axis is changed on a
				// local Vector3 and written back: first z to 0, then x to -6.
				planePos.z = 0;
				bombPlaneJs.gameObject.transform.position = planePos;
				planePos = bombPlaneJs.gameObject.transform.position;
				planePos.x = -6;
				bombPlaneJs.gameObject.transform.position = planePos;
				bombPlaneJs.enabledFlag = true;
				
				yield return new WaitForSeconds(1.5f);
				destroyGameObjects();
				yield return new WaitForSeconds(1);
				AudioSource winAs = winGUI.gameObject.GetComponent(typeof(AudioSource)) as AudioSource;
				AudioClip failClip = Resources.Load("sound/shibaiyinxiao") as AudioClip;
				winAs.audio.clip = failClip;
				baseHealth = 0;
				winGUI.gameObject.active = true;
				audio.Stop();
				enabled = false;
			}else{
				// For all other levels the win screen appears at once on the first tick that meets
				// the condition. Disabling this component stops Update and OnGUI.
				winGUI.gameObject.active = true;
				destroyGameObjects();
				audio.Stop();
				enabled = false;
			}
		}
	}

	/// <summary>
	/// Refreshes the health and wood digit fields that OnGUI draws.
	/// </summary>
	public virtual void nextP (){
			nextPicHealth();
			nextPicWood();
	}
	
	/// <summary>
	/// Clears the static pause and menu flags and hides the three menu objects. It leaves
	/// Time.timeScale alone; callers set it themselves.
	/// </summary>
	public virtual void continueState (){
		pauseId = 0;
		gameState = true;
		pauseState = false;
		buttonState = false;
		pauseMenu.gameObject.active = false;
		agMenu.gameObject.active = false;
		bkMenu.gameObject.active = false;
		PauseMenu.helppicFlag = false;
	}
	
	/// <summary>
	/// Order matters here. sw and sh must be set before initRects. initResources loads
	/// buttonClickMusicObj before its AudioSource is read. setupSoundVolume needs buttonClickMusic.
	/// initCurrentTotalBombPlaneNums needs the textures from initResources.
	/// </summary>
	public virtual void Start (){
		planeButtonSwitch = true;
		handMoveTop = 0.7f;
		handMoveBottom = 0.75f;
		bombLineSelector = GameObject.Find("bombLineSelect");
		bombLineSelector.SetActiveRecursively(false);
		cLevel = currentLevel;
		
		moveHandParam = 0.75f;

		// Level 2 gets a fixed 50; otherwise the bonus grows by 100 per level, e.g. level 5 gives
		// 400.
		if(cLevel == 2){
			levelAddScore = 50;
		}else{
			levelAddScore = (cLevel - 1) * 100;
		}
		
		powerEncouragement = (cLevel-1)*50;
		nextP();

		initResources();

		// Starts the first spawn interval from the moment the level begins.
		spawnTime = Time.time;
		missionMenuJs = missionMenuObj.GetComponent(typeof(missionMenu)) as missionMenu;
		buttonClickMusic = buttonClickMusicObj.GetComponent(typeof(AudioSource)) as AudioSource;
		
		soundSwitch = true;
		
		sh = Screen.height;
		
		sw = Screen.width;
		
		repeatInvokeMethodTimer = Time.time;
		
		mCamera = Camera.main;
		
		gz = mCamera.GetComponent("gestureZoomCtrl") as gestureZoomCtrl;

		if(fail_music.isPlaying){
			fail_music.Stop();
		}
		
		// Builds the spawn queue and adds to enemiesLeft and totalEnemy.
		initTankWave();
		
		// Applies the Inspector game speed; pauseMethod and the menu later switch between 0 and
		// this value.
		Time.timeScale = gameSpeed;
		
		pauseState = false;
		
		gameState = true;

		tiShiState = false;

		buttonState = false;
		
		winGUI.gameObject.active = false;
		
		loseGUI.gameObject.active = false;
		
		agMenu.gameObject.active = false;
		
		bkMenu.gameObject.active = false;
		
		// Hides the build markers on every "shitou" object and clears tiShiState.
		closeTiShi();
		
		pauseId = 0;
		
		if(soundSwitch){
			audio.clip = currentLevelBgMusic;
			audio.mute = false;
			audio.loop = true;
			audio.Play();
		}else{
			audio.mute = true;
		}

		initRects();
		
		startPos1 = GameObject.Find("startPos1").transform.position;
		
		startPos2 = GameObject.Find("startPos2").transform.position;
		
		startPos3 = GameObject.Find("startPos3").transform.position;
		
		Screen.sleepTimeout = 0;
		
		// On level 2 the help picture shows once per run of the game, since isShowHelppicFlag is
		// static. stopForShowHelp pauses, and dismissing the picture calls it again, which
		// unpauses.
		if(currentLevel == 2 && isShowHelppicFlag == false){
			stopForShowHelp();
			isShowGUI = false;
		}

		// Random.Range with ints excludes the maximum. DestroyImmediate removes the object right
		// away, so the next FindGameObjectsWithTag no longer returns it and the same object is not
		// picked twice.
		int obsMax = UnityEngine.Random.Range(leastTowerNum,rMinusNum);
		for(int i=0;i<obsMax;i++){
			DestroyImmediate(GameObject.FindGameObjectsWithTag("shitou")[UnityEngine.Random.Range(0, GameObject.FindGameObjectsWithTag("shitou").Length)]);
		}

		// The bomb plane reference is replaced with the scene object, overriding any Inspector
		// value.
		bombPlanePrefab = GameObject.Find("bombPlane");
		bombPlaneJs = bombPlanePrefab.GetComponent(typeof(bombPlane)) as bombPlane;

		setupSoundVolume();
		//必要的时候重置数据
		if(resetDataSwitch){
			// Overwrites saved progress; runs before the bomb count is read below, so testBomb
			// becomes the count for this session.
			PlayerPrefs.SetInt("currentTotalBombPlane" , testBomb);
			PlayerPrefs.SetInt("positionScore" , 0);
			PlayerPrefs.SetInt("killedEnemies" , 0);
			PlayerPrefs.SetInt("lastPlayLevel" , 0);
			PlayerPrefs.SetInt("exchangeCounter" , 0);
		}
		// On level 12 the saved count is reduced by the number of bomb uses stored under
		// "Lv9BombPlaneUseTimes".
		if(cLevel == 12){
			currentTotalBombPlane = PlayerPrefs.GetInt("currentTotalBombPlane") - PlayerPrefs.GetInt("Lv9BombPlaneUseTimes");
		}else{
			currentTotalBombPlane = PlayerPrefs.GetInt("currentTotalBombPlane") ;
		}
		initCurrentTotalBombPlaneNums(false);
	}
	
	/// <summary>
	/// A single held touch is handled on every frame it lasts, a mouse click only on the frame it
	/// is pressed. In both cases the same ray goes first to tower selection, then to building, then
	/// to the sell/upgrade buttons.
	/// </summary>
	public virtual void Update (){
		if(Input.touchCount == 1){
			Ray ray = mCamera.ScreenPointToRay(Input.GetTouch(0).position);
			showUpdateButton(ray);
			touchOrMouse(ray);
			USButtonRayDetect(ray);
		}

		if(Input.GetMouseButtonDown(0)){
			Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
			showUpdateButton(ray);
			touchOrMouse(ray);
			USButtonRayDetect(ray);
		}
		
		if(Time.frameCount % 30 == 0) GC.Collect();

		// On level 2 pausing does not change Time.timeScale, so this flag is what stops spawning
		// and the win and loss checks there.
		if(Game.pause == false){
			// Once-per-second tick; overlapping adjustWin copies are kept from repeating the win
			// by isRingSuccess.
			if (Time.time > repeatInvokeMethodTimer + 1){
				StartCoroutine_Auto(adjustWin());
				// 胜利事件
				nextP();

				repeatInvokeMethodTimer = Time.time;

				// USBTimer is reset whenever a tower is tapped, so the sell and upgrade buttons
				// disappear 3 seconds after the last selection.
				if(Time.time >= USBTimer + 3){
					hideUSButton();
				}

				powerInspector();
			}
			
			// Example: with spawnTimeSeconds 2 and the last spawn 2.3 seconds ago, this is 2, so
			// InitEnemies runs this frame.
			spawnTimeLeft =(int)( Time.time - spawnTime);
			
			if (spawnTimeLeft >= spawnTimeSeconds) {
				// Processes one queue entry; both spawning and a 0 marker reset spawnTime, so the
				// next entry waits another full interval.
				InitEnemies();

			}
			
			// Loss path: disabling the component stops later Update calls, so this block runs once
			// in practice; isRingFail also guards the fail music.
			if (baseHealth <= 0) {
				enabled = false;
				loseGUI.gameObject.active = true;
				if(isRingFail == false){
					fail_music.Play();
					isRingFail = true;	
				}
				destroyGameObjects();
				if(audio.isPlaying) {
					audio.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Draws the immediate-mode HUD. The buy-help overlay takes priority: a full-screen invisible
	/// button steps buyHelpTurn from 0 to 3 and swaps the style texture. The click after the fourth
	/// page ends the overlay, restores the HUD and sets isShowBuyStep so the next bomb button press
	/// continues.
	/// </summary>
	public virtual void OnGUI (){
		if(buyHelpFlag && GUI.Button(new Rect(0, 0, sw, sh), "", buyHelpStyle)){
			if(buyHelpTurn < 3){
				buyHelpTurn++;
				buyHelpStyle.normal.background = buyHelpStyle.hover.background = buyHelpStyle.active.background = buyHelpTextures[buyHelpTurn] as Texture2D;
			}else{
				buyHelpFlag = false;
				isShowGUI = true;
				showHandTip = true;
				isShowBuyStep = true;
			}
		}

		// OnGUI can run more than once per frame (layout and repaint events), and each run moves
		// the pointer by 0.005 of screen height. From 0.75 it reaches 0.7 in ten runs, then turns
		// back down.
		if(showHandTip){
			GUI.DrawTexture(handleTipRect, handleTip);
			if(handMoveDirectionSign == 0){
				moveHandParam = Mathf.MoveTowards(moveHandParam, handMoveTop, 0.005f);
				if(moveHandParam <= handMoveTop){
					handMoveDirectionSign = 1;
				}
			}else{
				moveHandParam = Mathf.MoveTowards(moveHandParam, handMoveBottom, 0.005f);
				if(moveHandParam >= handMoveBottom){
					handMoveDirectionSign = 0;
				}
			}
			handleTipRect.y = moveHandParam * sh;
		}

		// Full-screen help picture; a tap anywhere dismisses it, unpauses through stopForShowHelp
		// and marks help as seen for later level-2 starts.
		if(helppicFlag && !isShowHelppicFlag){
			GUI.DrawTexture(new Rect(0, 0, sw, sh), hpPics[hpPicTurn]);
			if(GUI.Button(helppicRect, "", blankPic)){
				stopForShowHelp();
				helppicFlag = false;
				isShowHelppicFlag = true;
				isShowGUI = true;
				hpPicTurn = 0;
			}
		}

		// The pause and speed bar is hidden while the buy help, help picture or main menu (pauseId
		// 1) is showing.
		if(!(buyHelpFlag || helppicFlag || pauseId == 1)){
			GUI.BeginGroup(bottomButtonRect2);
			// GUI.Button is evaluated first, so the button still draws when planeButtonSwitch is
			// false but does nothing.
			if(GUI.Button(pauseButtonRect, "", pauseStyle) && planeButtonSwitch){
				pauseMethod();
			}
			// Toggles between speeds 1 and 2; any speed at or below 1.5 counts as normal, so a
			// first press from the Inspector default sets 2.
			if(GUI.Button(addGameSpeedRect, "", addGameSpeedStyles[addGameSpeedStyleMark])){
				if(gameSpeed <= 1.5f){
					addGameSpeedStyleMark = 1;
					gameSpeed = 2;
					Time.timeScale = gameSpeed;
				}else{
					addGameSpeedStyleMark = 0;
					gameSpeed = 1;
					Time.timeScale = gameSpeed;
				}
			}
			GUI.EndGroup();
		}

		// Positions inside each GUI group are relative to the group. The digits sit at multiples
		// of commonUIPicW, leaving room for the icon on the left.
		if(isShowGUI && gameState){
			GUI.BeginGroup(new Rect(sw * 0.013f, 0.017f * sh, sw / 5, sh / 10));
			GUI.DrawTexture(new Rect(sw * 0.015f, 0, sw * 0.03f, sh * 0.06f), health);
			GUI.DrawTexture(new Rect(2 * commonUIPicW, 0, commonUIPicW, commonUIPicH), numsPic[gt1]);
			GUI.DrawTexture(new Rect(3 * commonUIPicW, 0, commonUIPicW, commonUIPicH), numsPic[gt2]);
			GUI.DrawTexture(new Rect(4 * commonUIPicW, 0, commonUIPicW, commonUIPicH), numsPic[gt3]);
			GUI.EndGroup();

			GUI.BeginGroup(new Rect(sw * 0.013f, sh * 0.085f, sw / 3, sh / 10));
			GUI.DrawTexture(new Rect(sw * 0.015f, 0, sw * 0.03f, sh * 0.06f), jiangZhang);
			// wt1 is not drawn, so the wood display shows the lower four digits.
			GUI.DrawTexture(new Rect(2 * commonUIPicW, 0, commonUIPicW, commonUIPicH), numsPic[wt2]);
			GUI.DrawTexture(new Rect(3 * commonUIPicW, 0, commonUIPicW, commonUIPicH), numsPic[wt3]);
			GUI.DrawTexture(new Rect(4 * commonUIPicW, 0, commonUIPicW, commonUIPicH), numsPic[wt4]);
			GUI.DrawTexture(new Rect(5 * commonUIPicW, 0, commonUIPicW, commonUIPicH), numsPic[wt5]);
			GUI.EndGroup();

			GUI.BeginGroup(new Rect(sw * 0.837f, sh * 0.019f, sw * 0.138f, sh * 0.046f));
			GUI.DrawTexture(leftEnemiesTexturesRect[0], leftEnemiesTexture[0]);
			GUI.DrawTexture(leftEnemiesTexturesRect[1], leftEnemiesTexture[1]);
			GUI.EndGroup();

			GUI.BeginGroup(bottomButtonRect);
			GUI.BeginGroup(towersButtonRect);
			// The tower and totem buttons check affordability inside and play the not-enough
			// sound. Tower3 and tower4 fold the wood check into the condition, so they do nothing
			// when short.
			if(GUI.Button(tower1PositionRect, "", towerBtn) && tower1Switch && planeButtonSwitch){
				if(playersWood >= towerCost){
					tiShi();
					objectToPlaceNm = "tower";
					if(soundSwitch){
						select_tower1_music.Play();
					}
					// Hides the HUD for up to 5 seconds while the player taps where to build;
					// building sooner brings it back.
					StartCoroutine_Auto(OCGUI(false));
				}else if(soundSwitch){
					moneyNotEnough.Play();
				}
			}
			if(GUI.Button(tower2PositionRect, "", totemBtn) && tower2Switch){
				if(playersWood >= totemCost){
					tiShi();
					objectToPlaceNm = "totem";
					if(soundSwitch){
						select_tower1_music.Play();
					}
					StartCoroutine_Auto(OCGUI(false));
				}else if(soundSwitch){
					moneyNotEnough.Play();
				}
			}
			if(GUI.Button(tower3PositionRect, "", towerBtn3) && tower3Switch && playersWood >= tower3Cost){
				tiShi();
				objectToPlaceNm = "tower3";
				if(soundSwitch){
					select_tower1_music.Play();
				}
				StartCoroutine_Auto(OCGUI(false));
			}
			if(GUI.Button(tower4PositionRect, "", towerBtn4) && tower4Switch && playersWood >= tower4Cost){
				tiShi();
				objectToPlaceNm = "tower4";
				if(soundSwitch){
					select_tower1_music.Play();
				}
				StartCoroutine_Auto(OCGUI(false));
			}
			// planeBombFlag gates the bomb button. On level 2 the first press opens the buy-help
			// pages, and the press after them shows the line selector. Other levels need at least
			// one plane and must not be paused.
			if(GUI.Button(bombPlaneButtonRect, "", bombPlaneStyle) && planeBombFlag){
				if(cLevel == 2){
					if(!isShowBuyStep){
						buyHelpFlag = true;
						isShowGUI = false;
						showHandTip = false;
					}else{
						StartCoroutine_Auto(hideArrowTip());
						StartCoroutine_Auto(OCGUI(false));
					}
				}else if(currentTotalBombPlane > 0 && !pause){
					StartCoroutine_Auto(hideArrowTip());
					StartCoroutine_Auto(OCGUI(false));
				}
			}
			// The two digits come from initCurrentTotalBombPlaneNums, so counts of 0 to 99 display
			// correctly.
			GUI.DrawTexture(bombPlaneNum1Rect, numsPic2[currentTotalBombPlaneNum1]);
			GUI.DrawTexture(bombPlaneNum2Rect, numsPic2[currentTotalBombPlaneNum2]);
			GUI.EndGroup();
			GUI.EndGroup();

			GUI.BeginGroup(rightButtonRect);
			// From the game (pauseId 0) this freezes time and opens the pause menu, unless a pause
			// or button state is already active, in which case time is still frozen but no menu
			// opens. Otherwise it restores gameSpeed and closes the menus.
			if(GUI.Button(mainMenuRect, "", mainMenuStyle) && planeButtonSwitch){
				if(soundSwitch){
					buttonClickMusic.Play();
				}
				if(pauseId == 0){
					gameState = !gameState;
					PauseMenu.hideButtonFlags = false;
					Time.timeScale = 0;
					if(!pauseState && !buttonState){
						mainMenuStyle = mainMenuStyles[1];
						updateState();
						pauseId = 1;
						pauseMenu.gameObject.active = true;
					}
				}else{
					gameState = !gameState;
					Time.timeScale = gameSpeed;
					continueState();
					revertMainMenuPic();
				}
				Resources.UnloadUnusedAssets();
			}
			GUI.EndGroup();

			// Flips the bar state and slides the bottom and right bars out or back in with
			// buttonMove.
			if(GUI.Button(openButtonBarRect, "", openButtonBarStyle)){
				if(isShowAllButton){
					openButtonBarStyle = openButtonBarStyle1;
					isShowAllButton = !isShowAllButton;
					StartCoroutine_Auto(buttonMove(isShowAllButton));
				}else{
					openButtonBarStyle = openButtonBarStyle2;
					isShowAllButton = !isShowAllButton;
					StartCoroutine_Auto(buttonMove(isShowAllButton));
				}
				if(soundSwitch){
					buttonClickMusic.Play();
				}
			}
		}
	}

	/// <summary>
	/// Puts the static flags into the paused-menu state used by the main menu button.
	/// </summary>
	public virtual void updateState (){
		gameState = false;
		pauseState = true;
	}

	/// <summary>
	/// Builds the selected tower type on a tapped "shitou" object while its markers are shown. It
	/// pays the cost, spawns the level-1 prefab at that position, destroys the object, hides the
	/// markers, clears the selection and restores the HUD. Affordability was checked in OnGUI when
	/// the type was chosen, not here. Clearing objectToPlaceNm makes only one branch act per tap.
	/// </summary>
	public virtual void touchOrMouse(Ray rayname){
		if(Physics.Raycast(rayname, out hit, Mathf.Infinity) && hit.collider.tag == "shitou" && tiShiState){
			if(objectToPlaceNm == "tower"){
				playersWood -= towerCost;
				placementPos = hit.transform.position;
				GameObject newTower = Instantiate(towerObj, placementPos, Quaternion.identity) as GameObject;
				newTower.name = "tower";
				Destroy(hit.collider.gameObject);
				closeTiShi();
				objectToPlaceNm = "";
				if(soundSwitch){
					build.Play();
				}
				StartCoroutine_Auto(OCGUI(true));
			}
			if(objectToPlaceNm == "totem"){
				playersWood -= totemCost;
				placementPos = hit.transform.position;
				GameObject newTotem = Instantiate(totemObj, placementPos, Quaternion.identity) as GameObject;
				newTotem.name = "totem";
				Destroy(hit.collider.gameObject);
				closeTiShi();
				objectToPlaceNm = "";
				if(soundSwitch){
					build.Play();
				}
				StartCoroutine_Auto(OCGUI(true));
			}
			if(objectToPlaceNm == "tower3"){
				playersWood -= tower3Cost;
				placementPos = hit.transform.position;
				GameObject newTower3 = Instantiate(tower3Lv1, placementPos, Quaternion.identity) as GameObject;
				newTower3.name = "tower3";
				Destroy(hit.collider.gameObject);
				closeTiShi();
				objectToPlaceNm = "";
				if(soundSwitch){
					build.Play();
				}
				StartCoroutine_Auto(OCGUI(true));
			}
			if(objectToPlaceNm == "tower4"){
				playersWood -= tower4Cost;
				placementPos = hit.transform.position;
				GameObject newTower4 = Instantiate(tower4Lv1, placementPos, Quaternion.identity) as GameObject;
				newTower4.name = "totem";
				Destroy(hit.collider.gameObject);
				closeTiShi();
				objectToPlaceNm = "";
				if(soundSwitch){
					build.Play();
				}
				StartCoroutine_Auto(OCGUI(true));
			}
		}
	}

	/// <summary>
	/// Enables the bomb plane button; set by initCurrentTotalBombPlaneNums when planes are
	/// available and by the level 2/8 sequence in adjustWin.
	/// </summary>
	public bool planeBombFlag = false;
	
	public int planeBombPrice;	
	
	public int fixPrice;

	public int fixTimes;

	private int totalGold;
	
	public int killedEnemies = 0;
	
	/// <summary>
	/// Loaded from PlayerPrefs in Start and shown as two digits; adjustWin adds one on levels 2 and
	/// 8.
	/// </summary>
	public int currentTotalBombPlane = 0;
	
	private int currentTotalBombPlaneNum1 = 0;
	
	private int currentTotalBombPlaneNum2 = 0;
	
	private GameObject bombLineSelector;
	
	private float handMoveTop ;
	
	private float handMoveBottom ;
	
	/// <summary>
	/// When false, the pause, tower 1, main menu and bomb tutorial interactions ignore presses;
	/// adjustWin clears it during the level-2 tutorial.
	/// </summary>
	private bool planeButtonSwitch;

	/// <summary>
	/// Time of the last tower selection, used by Update to hide the sell/upgrade buttons after 3
	/// seconds.
	/// </summary>
	private float USBTimer;
	
	

	public int bombUseTimes = 0;
	
	/// <summary>
	/// Indexed by productCounter, so entry n applies to the n-th enemy spawned. A nonzero value
	/// makes that enemy hidden and passes the value as its appearPoint.
	/// </summary>
	public int[] hideSign = new int[350];
	private int productCounter = 0;
	
	/// <summary>
	/// Number of show tanks adjustWin spawns on levels 2 and 8 before granting the bomb plane; it
	/// goes to -1 once the plane is granted.
	/// </summary>
	private int tankCounterForShow = 5;
	
	/// <summary>
	/// After half a second, shows the bomb line selector. On level 2 it moves the hand pointer
	/// higher and left and stops the button blink, and the selector stays up. Elsewhere the
	/// selector and pointer are hidden again after 5 seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator hideArrowTip(){
		yield return new WaitForSeconds(0.5f);
		if(cLevel == 2){
			handMoveTop = 0.6f;
			handMoveBottom = 0.65f;
			handleTipRect.x = 0.15f * sw;
			showHandTip = true;
			blinkBombButtonFlag = false;
		}
		bombLineSelector.SetActiveRecursively(true);
		if(bombLineSelector.active == true && cLevel != 2){
			yield return new WaitForSeconds(5);
			bombLineSelector.SetActiveRecursively(false);
			showHandTip = false;
		}
	}
	//集群轰炸机释放
	public bool planeBombReleaseFlag = false;

	private Texture planeLockT = new Texture();

	/// <summary>
	/// Static: 1 while the main menu is open, 0 otherwise; continueState and pauseMethod reset it
	/// to 0.
	/// </summary>
	[System.NonSerialized]
	public static int pauseId;

	private bool buyHelpFlag;

	/// <summary>
	/// Set when the buy-help pages finish, so the next level-2 bomb button press goes to the line
	/// selector instead of the pages.
	/// </summary>
	private bool isShowBuyStep;

	private Texture[] buyHelpTextures = new Texture[4];

	private GUIStyle buyHelpStyle = new GUIStyle();

	private int buyHelpTurn;

	private bool blinkBombButtonFlag;
	
	/// <summary>
	/// Turns on the renderer of child index 2 of every "shitou" object. tiShiState is set inside
	/// the loop, so it stays false when none are left.
	/// </summary>
	public virtual void tiShi(){
		GameObject[] shiTous = GameObject.FindGameObjectsWithTag("shitou");
		foreach(GameObject shiTou in shiTous){
			shiTou.transform.GetChild(2).renderer.enabled = true;
			tiShiState = true;
		}
	}
	
	/// <summary>
	/// Shows all "areaAoe" objects, then samples five times one second apart, hiding them when
	/// Time.time mod 2 is above 1 and showing them otherwise, so they blink. After one more second
	/// they are hidden.
	/// </summary>
	public virtual IEnumerator stoneLinePointTip(){
		GameObject[] shiTous = GameObject.FindGameObjectsWithTag("areaAoe");
		foreach(GameObject shiTou in shiTous){
			shiTou.transform.renderer.enabled = true;
		}
		int blinkTimes = 5;
		while(blinkTimes > 0){
			if(Time.time % 2 > 1){
				foreach(GameObject shiTou in shiTous){
					shiTou.transform.renderer.enabled = false;
				}
			}else{
				foreach(GameObject shiTou in shiTous){
					shiTou.transform.renderer.enabled = true;
				}
			}
			blinkTimes --;
			yield return new WaitForSeconds(1);
		}
		yield return new WaitForSeconds(1);
		foreach(GameObject shiTou in shiTous){
			shiTou.transform.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Static so other scripts can clear the markers. Like tiShi, it changes tiShiState only when
	/// at least one "shitou" object exists.
	/// </summary>
	public static void  closeTiShi (){
		GameObject[] shiTous = GameObject.FindGameObjectsWithTag("shitou");
		foreach(GameObject shiTou in shiTous){
			shiTou.transform.GetChild(2).renderer.enabled = false;
			tiShiState = false;
		}
	}
	
	/// <summary>
	/// Example: baseHealth 50 gives 0, 5, 0; 137 gives 1, 3, 7.
	/// </summary>
	public virtual void nextPicHealth (){
		gt1 = baseHealth/100;
		
		gt2 = baseHealth/10%10;
		
		gt3 = baseHealth%10;
	}
	
	/// <summary>
	/// Example: 1250 gives 0, 1, 2, 5, 0. C# remainder keeps the sign, so a negative amount yields
	/// negative digits that are clamped to 0: -35 gives tens -3 and ones -5, both shown as 0.
	/// </summary>
	public virtual void nextPicWood (){
		wt1 = playersWood/10000;
		
		wt2 = playersWood/1000%10;
		
		wt3 = playersWood/100%10;
		
		wt4 = playersWood/10%10;
		
		wt5 = playersWood%10;
		
		wt1 = wt1 >= 0 ?wt1 : 0;
		wt2 = wt2 >= 0 ?wt2 : 0;
		wt3 = wt3 >= 0 ?wt3 : 0;
		wt4 = wt4 >= 0 ?wt4 : 0;
		wt5 = wt5 >= 0 ?wt5 : 0;
	}
	
	/// <summary>
	/// Selects a tapped tower of any of the four families by its collider tag. It takes the root
	/// object, moves the sell/upgrade buttons beside it and records the tag for salseTemple. It
	/// then picks the upgrade texture and whether upgrading is allowed from the current wood, and
	/// top levels always get the max texture and no upgrade. A tap on anything else keeps the
	/// previous selection.
	/// </summary>
	public virtual void showUpdateButton(Ray ray){
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			if(hit.collider.tag == "tower" || hit.collider.tag == "tower_lv2" || hit.collider.tag == "tower_lv3"){
				temTowerObject = hit.transform.root.gameObject;
				resetUSButton(temTowerObject);
				if(hit.collider.tag == "tower"){
					buttonAction = "tower";
					if(playersWood >= towerUpToLevel2NeedWood){
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[0];
						
						updateActionFlag = true;
					}else{
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[4];
						
						updateActionFlag = false;				
					}
				}else if(hit.collider.tag == "tower_lv2"){
					buttonAction = "tower_lv2";
					Debug.Log(hit.collider.tag);
					if(playersWood >= towerUpToLevel3NeedWood){
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[0];
						
						updateActionFlag = true;						
					}else{
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[4];
						
						updateActionFlag = false;			
						Debug.Log(hit.collider.tag);	
					}
				}
				else if (hit.collider.tag == "tower_lv3"){
					buttonAction = "tower_lv3";
					updateButtonObj.renderer.material.mainTexture = updateLevelTexture[8];
					
					updateActionFlag = false;
				}
			}else if(hit.collider.tag == "tower2" || hit.collider.tag == "totem_lv2" || hit.collider.tag == "totem_lv3"){
				temTowerObject = hit.transform.root.gameObject;
				resetUSButton(temTowerObject);
				if(hit.collider.tag == "tower2"){
					buttonAction = "tower2";
					if(playersWood >= totemUpToLevel2NeedWood){
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[1];
						
						updateActionFlag = true;
					}else{
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[5];
						
						updateActionFlag = false;
					}	
				}else if(hit.collider.tag == "totem_lv2"){
					buttonAction = "totem_lv2";
					if(playersWood >= totemUpToLevel3NeedWood){
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[1];
						
						updateActionFlag = true;
					}else{
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[5];
						
						updateActionFlag = false;
					}
				}else if(hit.collider.tag == "totem_lv3"){
					buttonAction = "totem_lv3";
					updateButtonObj.renderer.material.mainTexture = updateLevelTexture[8];
					
					updateActionFlag = false;
				}
			}
			else if (hit.collider.tag == "tower3Lv1"||hit.collider.tag == "tower3Lv2"||hit.collider.tag == "tower3Lv3"){
				temTowerObject = hit.transform.root.gameObject;
				resetUSButton(temTowerObject);
				if(hit.collider.tag == "tower3Lv1"){
					buttonAction = "tower3Lv1";
					// For this family, level 1 requires at least 200 wood to enable upgrading;
					// tower4 below compares both levels against 400.
					if(playersWood >= 200){
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[2];
						
						updateActionFlag = true;
					}else{
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[6];
						
						updateActionFlag = false;
					}
				}else if(hit.collider.tag == "tower3Lv2"){
					buttonAction = "tower3Lv2";
					if(playersWood >= tower3UpToLevel3NeedWood){
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[2];
						
						updateActionFlag = true;
					}else{
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[6];
						
						updateActionFlag = false;
					}
				}else if(hit.collider.tag == "tower3Lv3"){
					buttonAction = "tower3Lv3";
					updateButtonObj.renderer.material.mainTexture = updateLevelTexture[8];
					
					updateActionFlag = false;
				}
			}
			else if (hit.collider.tag == "tower4Lv1"||hit.collider.tag == "tower4Lv2"||hit.collider.tag == "tower4Lv3"){
				temTowerObject = hit.transform.root.gameObject;
				resetUSButton(temTowerObject);
				if(hit.collider.tag == "tower4Lv1"){
					buttonAction = "tower4Lv1";
					if(playersWood >= 400){
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[3];
						
						updateActionFlag = true;
					}else{
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[7];
						
						updateActionFlag = false;
					}
				}else if(hit.collider.tag == "tower4Lv2"){
					buttonAction = "tower4Lv2";
					if(playersWood >= 400){
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[3];
						
						updateActionFlag = true;
					}else{
						updateButtonObj.renderer.material.mainTexture = updateLevelTexture[7];
						
						updateActionFlag = false;
					}
				}else if(hit.collider.tag == "tower4Lv3"){
					buttonAction = "tower4Lv3";
					updateButtonObj.renderer.material.mainTexture = updateLevelTexture[8];
					
					updateActionFlag = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns the next-level prefab at the selected tower's position, subtracts that step's cost
	/// and destroys the old object. It runs only when updateActionFlag is true, so top-level towers
	/// never reach it. The wood check here is 50 regardless of tier, after showUpdateButton has
	/// already compared the tier cost.
	/// </summary>
	public virtual void updateTemple(){
		if(playersWood >= 50){
			if(temTowerObject.tag == "tower"){
				Instantiate(towerObjLv2, temTowerObject.transform.position, Quaternion.identity);
				playersWood -= towerUpToLevel2NeedWood;
			}else if(temTowerObject.tag == "tower_lv2"){
				Instantiate(towerObjLv3, temTowerObject.transform.position, Quaternion.identity);
				playersWood -= towerUpToLevel3NeedWood;
			}else if(temTowerObject.tag == "tower2"){
				Instantiate(totemObjLv2, temTowerObject.transform.position, Quaternion.identity);
				playersWood -= totemUpToLevel2NeedWood;
			}else if(temTowerObject.tag == "totem_lv2"){
				Instantiate(totemObjLv3, temTowerObject.transform.position, Quaternion.identity);
				playersWood -= totemUpToLevel3NeedWood;
			}else if(temTowerObject.tag == "tower3Lv1"){
				Instantiate(tower3Lv2, temTowerObject.transform.position, Quaternion.identity);
				playersWood -= tower3UpToLevel2NeedWood;
			}else if(temTowerObject.tag == "tower3Lv2"){
				Instantiate(tower3Lv3, temTowerObject.transform.position, Quaternion.identity);
				playersWood -= tower3UpToLevel3NeedWood;
			}else if(temTowerObject.tag == "tower4Lv1"){
				Instantiate(tower4Lv2, temTowerObject.transform.position, Quaternion.identity);
				playersWood -= tower4UpToLevel2NeedWood;
			}else if(temTowerObject.tag == "tower4Lv2"){
				Instantiate(tower4Lv3, temTowerObject.transform.position, Quaternion.identity);
				playersWood -= tower4UpToLevel3NeedWood;
			}
			Destroy(temTowerObject);
		}
	}
	
	/// <summary>
	/// Adds the refund matching buttonAction; an unmatched tag adds nothing. It then places a copy
	/// of diBiao where the tower stood and destroys the tower. If diBiao is unset, a template is
	/// loaded once and parked at x = -100 so only the copy is visible.
	/// </summary>
	public virtual void salseTemple(){
		if(buttonAction == "tower"){
			playersWood += tower1SalsePrice;
		}else if(buttonAction == "tower_lv2"){
			playersWood += tower2SalsePrice;
		}else if(buttonAction == "tower_lv3"){
			playersWood += tower3SalsePrice;
		}else if(buttonAction == "tower2"){
			playersWood += totem1SalsePrice;
		}else if(buttonAction == "totem_lv2"){
			playersWood += totem2SalsePrice;
		}else if(buttonAction == "totem_lv3"){
			playersWood += totem3SalsePrice;
		}else if(buttonAction == "tower3Lv1"){
			playersWood += tower3Lv1SalsePrice;
		}else if(buttonAction == "tower3Lv2"){
			playersWood += tower3Lv2SalsePrice;
		}else if(buttonAction == "tower3Lv3"){
			playersWood += tower3Lv3SalsePrice;
		}else if(buttonAction == "tower4Lv1"){
			playersWood += tower4Lv1SalsePrice;
		}else if(buttonAction == "tower4Lv2"){
			playersWood += tower4Lv2SalsePrice;
		}else if(buttonAction == "tower4Lv3"){
			playersWood += tower4Lv3SalsePrice;
		}
		if(!diBiao){
			diBiao =  Instantiate(Resources.Load("Prefabs/tafang dibiao_spe"),new Vector3(-100,0,0),Quaternion.identity) as GameObject;
		}
		Instantiate(diBiao, temTowerObject.transform.position, Quaternion.identity);
		Destroy(temTowerObject);
		temTowerObject = null;
	}


	/// <summary>
	/// End-of-level cleanup: destroys every object with any of the listed tags, then unloads the
	/// HUD textures and unused assets and forces a collection.
	/// </summary>
	public virtual void destroyGameObjects (){	
		UnityScript.Lang.Array tagArray = new UnityScript.Lang.Array(new System.Object[] {"enemy","tower","tower2","healthbar","tower_lv2","tower_lv3","totem_lv2","totem_lv3","tower3Lv1","tower3Lv2","tower3Lv3","tower4Lv1","tower4Lv2","tower4Lv3"});
		foreach(System.Object tag in tagArray){
			GameObject[] gos = GameObject.FindGameObjectsWithTag((string) tag);
			if (gos.Length > 0) {
				foreach(GameObject temp in gos){
					Destroy(temp);
				}
			}
		}
		relesetex();
		Resources.UnloadUnusedAssets();
		GC.Collect();	
	}
	
	/// <summary>
	/// Cursor into waveFormation. InitEnemies advances it for 0 markers and initOneTank advances it
	/// after each spawn, including the show tanks in adjustWin.
	/// </summary>
	private int i = 0;
	
	/// <summary>
	/// Handles one queue entry per call and does nothing once the cursor passes the end. Example:
	/// the queue 1,0,2 spawns tank1, waits one extra interval for the 0, then spawns tank2. Codes 8
	/// to 10 also switch the interval to bossProductTime.
	/// </summary>
	public virtual void InitEnemies (){
		if (i < waveFormation.length) {
			if ((int)(waveFormation[i]) == 0) {
				spawnTime = Time.time;
				spawnTimeLeft = 0;
				i++;
			} else if ((int)(waveFormation[i]) == 1) {
				initOneTank(tank1, false);
			} else if ((int)(waveFormation[i]) == 2) {
				initOneTank(tank2, false);
			} else if ((int)(waveFormation[i]) == 3) {
				initOneTank(tank3, false);
			} else if ((int)(waveFormation[i]) == 4) {
				initOneTank(tank4, false);
			} else if ((int)(waveFormation[i]) == 5) {
				initOneTank(enemy_5, false);
			} else if ((int)(waveFormation[i]) == 6) {
				initOneTank(enemy_6, false);
			} else if ((int)(waveFormation[i]) == 7) {
				initOneTank(enemy_7, false);
			} else if ((int)(waveFormation[i]) == 8) {
				initOneTank(bossPrefab, false);
				spawnTimeSeconds = bossProductTime;
			} else if ((int)(waveFormation[i]) == 9) {
				initOneTank(bossPrefab2, false);
				spawnTimeSeconds = bossProductTime;
			} else if ((int)(waveFormation[i]) == 10) {
				initOneTank(bossPrefab3, false);
				spawnTimeSeconds = bossProductTime;
			}
		}
	}
	
	private float commonUIPicH;
	
	private float commonUIPicW;
	
	private float commonMargin;
	
	/// <summary>
	/// Lays out every HUD rectangle as a fraction of sw and sh, so it must run after Start stores
	/// the screen size. Rectangles used inside GUI groups are relative to their group: the bomb
	/// button's 0.45 sw is measured from towersButtonRect, which starts at 0.3 sw.
	/// </summary>
	public virtual void initRects (){
		GameObject mainCameraObj =  GameObject.Find("Main Camera");
		Camera cameraNew = mainCameraObj.GetComponent("Camera") as Camera;

		//方形区大小
		float posBtWidth = sw * 0.078f;
		float posBtHeight = sh * 0.097f;
		float posBtHeight2 = sh * 0.131f;

		commonUIPicH = sh * 0.06f;
		commonUIPicW = sw * 0.03f;
		commonMargin = sh * 0.004f;

		openButtonBarRect = new Rect(sw *0.904f, sh*0.853f, sw*0.063f, posBtHeight);

		bottomButtonRect = new Rect(0,sh*0.853f , sw, posBtHeight2);
		bottomButtonRect2 = new Rect(0,sh*0.853f , 0.4f * sw, posBtHeight2);

		pauseButtonRect = new Rect(sw * 0.022f, 0 , posBtWidth, posBtHeight);
		addGameSpeedRect = new Rect(sw * 0.113f, 0, posBtWidth, posBtHeight);

		leftPageButtonPositionRect = new Rect(sw * 0.630f, 0 , posBtWidth/2, posBtHeight);		

		towersButtonRect = new Rect(sw * 0.3f, 0, sw * 0.7f , posBtHeight2);

		tower1PositionRect = new Rect(0, 0,sw *0.08f , posBtHeight2);
		tower2PositionRect = new Rect(sw *0.1f, 0 , sw *0.08f ,posBtHeight2);
		tower3PositionRect = new Rect(2*sw *0.1f, 0,sw *0.08f,posBtHeight2);
		tower4PositionRect = new Rect(3*sw *0.1f, 0,sw *0.08f,posBtHeight2);

		bombPlaneButtonRect = new Rect(4.5f*sw *0.1f, 0 , sw *0.08f, posBtHeight2);
		bombPlaneNum1Rect = new Rect(5f * sw*0.1f,0.102f * sh,sw*0.01f,0.025f*sh);
		bombPlaneNum2Rect = new Rect(5.13f * sw*0.1f ,0.102f * sh,sw*0.01f,0.025f*sh);


		rightPageButtonPositionRect = new Rect(sw *0.85f, 0 , posBtWidth/2, posBtHeight);
		rightButtonRect = new Rect(sw *0.898f, 0, posBtWidth , sh);


		mainMenuRect = new Rect(0, sh*0.7f, posBtWidth, posBtHeight);
		shopRect = new Rect(0, sh*0.738f, posBtWidth, posBtHeight);
		// Scales the orthographic size with the aspect ratio; for 1280×720 this gives 720/1280/0.6
		// × 4.099455 ≈ 3.84.
		cameraNew.orthographicSize = sh/sw/0.6f * 4.099455f;

		helppicRect = new Rect(0,0,sw,sh);

		leftEnemiesTexturesRect[0] = new Rect( 0,0, sw * 0.138f , sh * 0.046f);
		leftEnemiesTexturesRect[1] = new Rect( sw * 0.138f - sw/50 , sh/100, sw/50 ,sh * 0.4f / 17);



		// The hand pointer starts at 0.75 of screen height, matching moveHandParam's starting
		// value.
		handleTipRect = new Rect(sw *0.78f, 0.75f*sh,0.05f*sw,0.08f*sh);
	}
	
	/// <summary>
	/// Splits each tankSetupString element on commas and pushes codes "0" to "10" as ints. Tokens
	/// that match none of these, such as " 1" with a space or "11", are dropped. Every nonzero code
	/// adds one to enemiesLeft, and the total is copied to totalEnemy.
	/// </summary>
	public virtual void initTankWave (){
		waveFormation = new UnityScript.Lang.Array();
		
		foreach(String wave in tankSetupString){
			String[] enemyKinds = wave.Split(",".ToCharArray());
			foreach(String enemyKind in enemyKinds){
				if (enemyKind == "0") {
					waveFormation.push(0);
				} else if (enemyKind == "1") {
					waveFormation.push(1);
					enemiesLeft++;
				} else if (enemyKind == "2") {
					waveFormation.push(2);
					enemiesLeft++;
				} else if (enemyKind == "3") {
					waveFormation.push(3);
					enemiesLeft++;
				} else if (enemyKind == "4") {
					waveFormation.push(4);
					enemiesLeft++;
				} else if (enemyKind == "5") {
					waveFormation.push(5);
					enemiesLeft++;
				} else if (enemyKind == "6") {
					waveFormation.push(6);
					enemiesLeft++;
				} else if (enemyKind == "7") {
					waveFormation.push(7);
					enemiesLeft++;
				} else if (enemyKind == "8") {
					waveFormation.push(8);
					enemiesLeft++;
				}else if (enemyKind == "9") {
					waveFormation.push(9);
					enemiesLeft++;
				}else if (enemyKind == "10") {
					waveFormation.push(10);
					enemiesLeft++;
				}
			}
		}
		totalEnemy = enemiesLeft;	
	}
	
	/// <summary>
	/// Shows the help picture and toggles pause, so the first call pauses and the dismiss call in
	/// OnGUI unpauses.
	/// </summary>
	public virtual void stopForShowHelp (){
		helppicFlag = true;
		pauseMethod();
	}
	
	/// <summary>
	/// Toggles Game.pause and swaps the pause button texture. Pausing also runs continueState,
	/// which closes any open menu. On level 2 time keeps running, and the pause flag alone stops
	/// Update's game logic.
	/// </summary>
	public virtual void pauseMethod(){
		if(Game.pause == false){
			Game.pause = true;
			continueState();
			pauseStyle = pauseStyles[1];
			if(cLevel != 2){
				Time.timeScale = 0;
			}
		}else{
			Game.pause = false;
			pauseId = 0;
			pauseStyle = pauseStyles[0];
			if(cLevel != 2){
				Time.timeScale = gameSpeed;
			}
		}
		Resources.UnloadUnusedAssets();
	}
	
	public virtual void revertMainMenuPic(){
		mainMenuStyle = mainMenuStyles[0];
		
		pauseStyle = pauseStyles[0];
	}
	
	private float timeCountForShowGUI;
	
	/// <summary>
	/// With false (a build type was just chosen), hides the HUD for 5 seconds and then shows it
	/// again. The markers are hidden only if no later call moved timeCountForShowGUI, since a newer
	/// call's 5 seconds are not yet up. With true (a tower was built), shows the HUD immediately.
	/// </summary>
	public virtual System.Collections.IEnumerator OCGUI(bool isInstatiate){
		if(isShowGUI && !isInstatiate){
			isShowGUI = false;
			timeCountForShowGUI = Time.time;
			yield return new WaitForSeconds(5);
			isShowGUI = true;
			if(Time.time >= timeCountForShowGUI + 5){
				closeTiShi();
			}
		}else{
			isShowGUI = true;
		}		
	}
	
	/// <summary>
	/// Slides the bottom bar vertically and the right bar horizontally by a fixed pixel step per
	/// frame; e.g. at 720 px height the vertical step is 9. The finally blocks snap both bars to
	/// their exact home or off-screen positions, so truncated steps leave no drift even if the
	/// coroutine stops early.
	/// </summary>
	public virtual System.Collections.IEnumerator buttonMove(bool inOrOut){
		int moveMeter = (int)(Game.sh*0.1f/8);
		int moveMeter2 = (int)Mathf.Floor(Game.sw*0.1f/8);
		if(inOrOut){
			try{
				// Twelve steps move the bars back in from off-screen before the snap to 0.853 sh
				// and 0.898 sw.
				for(int i=0; i <= 11 ; i++){
					bottomButtonRect.y -= moveMeter;
					rightButtonRect.x -=moveMeter2;
					yield return null;
				}
			}finally{
				bottomButtonRect.y = Game.sh*0.853f;
				rightButtonRect.x = Game.sw*0.898f;
			}
		}else{
			try{
				// Moves out until the bottom bar passes the screen edge, then parks both bars
				// exactly at sh and sw.
				while(bottomButtonRect.y < Game.sh){
					bottomButtonRect.y += moveMeter;
					rightButtonRect.x +=moveMeter2;
					yield return null;
				}
			}finally{
				bottomButtonRect.y = Game.sh;
				rightButtonRect.x = Game.sw;
			}
		}
	}
	
	/// <summary>
	/// Chooses the start point from the prefab's lineSelectNum (0, 1 or 2); any other value keeps
	/// the previous startPos. After instantiating, it marks the enemy hidden if hideSign has an
	/// entry for this spawn. Show tanks get 50000 health and no resource or score reward. Finally
	/// it resets the spawn timer and advances both the queue cursor and productCounter.
	/// </summary>
	public virtual void initOneTank(GameObject tankObj,bool isShow){
		EnemyScript tankJs = tankObj.GetComponent(typeof(EnemyScript)) as EnemyScript;
		
		if(tankJs.lineSelectNum == 0){
			startPos = startPos1;
		}
		else if(tankJs.lineSelectNum == 1){
			startPos = startPos2;
		}else if(tankJs.lineSelectNum == 2){
			startPos = startPos3;
		}
		
		GameObject obj = Instantiate(tankObj, startPos, Quaternion.identity) as GameObject;
		HealthBarScript objHealthBar = obj.GetComponent(typeof(HealthBarScript)) as HealthBarScript;
		tankJs = obj.GetComponent(typeof(EnemyScript)) as EnemyScript;

		if(hideSign[productCounter] != 0 ){
			tankJs.isHide = true;
			tankJs.appearPoint = hideSign[productCounter];

		}

		if(isShow){
			tankJs.obtainziYuan = 0;
			tankJs.obtainScore = 0;
			objHealthBar.currHealth = 50000;
			objHealthBar.maxHealth = 50000;
		}
		
		spawnTime = Time.time;
		spawnTimeLeft = 0;
		i++;

		productCounter ++;
	}

	/// <summary>
	/// Loads UI textures, sounds and scene buttons by path, and builds the button styles from them.
	/// The music clip is indexed by currentLevel − 1, so level 3 uses the third name in the list.
	/// </summary>
	public virtual void initResources (){

		towerBtnT1 = Resources.Load("textures/UI/塔1") as Texture;
		towerBtnT2 = Resources.Load("textures/UI/塔1 变小") as Texture;
		totemBtnT1 = Resources.Load("textures/UI/塔2") as Texture;
		totemBtnT2 = Resources.Load("textures/UI/塔2 变小") as Texture;
		towerBtn3T1 = Resources.Load("textures/UI/塔3") as Texture;
		towerBtn3T2 = Resources.Load("textures/UI/塔3 变小") as Texture;
		towerBtn4T1 = Resources.Load("textures/UI/塔4") as Texture;
		towerBtn4T2 = Resources.Load("textures/UI/塔4 变小") as Texture;
		towerBtn.normal.background = towerBtnT1 as Texture2D;
		towerBtn.hover.background = towerBtn.active.background = towerBtnT2 as Texture2D;
		totemBtn.normal.background = totemBtnT1 as Texture2D;
		totemBtn.hover.background = totemBtn.active.background = totemBtnT2 as Texture2D;
		towerBtn3.normal.background = towerBtn3T1 as Texture2D;
		towerBtn3.hover.background = towerBtn3.active.background = towerBtn3T2 as Texture2D;
		towerBtn4.normal.background = towerBtn4T1 as Texture2D;
		towerBtn4.hover.background = towerBtn4T2 as Texture2D;
		
		backGroundMusicsStr = new UnityScript.Lang.Array(new System.Object[] {string.Empty,"Level01~1","Level02~1","Level03~1","Level04~1","Level05~1","Level06~1","Level07~1","Level08~1","Level09~1","Level10~1","Level11~1"});
		
		currentLevelBgMusic = Resources.Load("backSound/" + backGroundMusicsStr[currentLevel - 1]) as AudioClip;
		
		buttonClickMusicObj = Resources.Load("_soundObj/buttonClick") as GameObject;

		salseButtonObj = GameObject.Find("salseButton");

		updateButtonObj = GameObject.Find("updateButton");
		
		UnityScript.Lang.Array updateCondition = new UnityScript.Lang.Array(new System.Object[] {"塔一升级按钮","塔二升级按钮","塔三升级按钮","塔四升级按钮","塔一升级按钮 灰","塔二升级按钮 灰","塔三升级按钮 灰","塔四升级按钮 灰","max"});
		
		int i;
		
		// The nine names fill updateLevelTexture in order, which fixes the index meaning used by
		// showUpdateButton.
		for(i=0; i < updateCondition.length; i++){
			updateLevelTexture[i] = Resources.Load("textures/UI/" + updateCondition[i]) as Texture;
		}
		
		for(i = 0; i < 10; i++) {
			numsPic2[i] = Resources.Load("textures/UI/N-" + i) as Texture;
		}
		

		
		mainMenuStyles[0].normal.background = mainMenuStyles[0].hover.background = mainMenuStyles[0].active.background = Resources.Load("textures/UI/设置按钮") as Texture2D;
		blankPic.normal.background = blankPic.hover.background = Resources.Load("textures/UI/blank") as Texture2D;


		towerBtnGrey.normal.background =  towerBtnGrey.hover.background = towerBtnGrey.active.background = Resources.Load("textures/UI/塔1_灰") as Texture2D;
		totemBtnGrey.normal.background =  totemBtnGrey.hover.background = totemBtnGrey.active.background = Resources.Load("textures/UI/塔2_灰") as Texture2D;
		towerBtn3Grey.normal.background =  towerBtn3Grey.hover.background = towerBtn3Grey.active.background = Resources.Load("textures/UI/塔3_灰") as Texture2D;
		towerBtn4Grey.normal.background =  towerBtn4Grey.hover.background = towerBtn4Grey.active.background = Resources.Load("textures/UI/塔4_灰") as Texture2D;


		// A disabled tower type gets its grey style; the enabled branches keep the style built
		// above.
		if(tower1Switch){
			towerBtn = towerBtn;
		}else{
			towerBtn = towerBtnGrey;
		}
		if(tower2Switch){
			totemBtn = totemBtn;
		}else{
			totemBtn = totemBtnGrey;
		}
		if(tower3Switch){
			towerBtn3 = towerBtn3;
		}else{
			towerBtn3 = towerBtn3Grey;
		}
		if(tower4Switch){
			towerBtn4 = towerBtn4;
		}else{
			towerBtn4 = towerBtn4Grey;
		}
		

		bombPlaneButtonTs[0] = Resources.Load("textures/UI/集群轰炸机") as Texture;
		bombPlaneButtonTs[1] = Resources.Load("textures/UI/集群轰炸机-按") as Texture;
		bombPlaneButtonTs[2] = Resources.Load("textures/UI/集群轰炸机-不可用") as Texture;
		handleTip = Resources.Load("textures/UI/指示") as Texture;

		// The bomb button starts with index 2 until initCurrentTotalBombPlaneNums sets its real
		// state in Start.
		bombPlaneStyle.normal.background =  bombPlaneStyle.hover.background = bombPlaneStyle.active.background = bombPlaneButtonTs[2] as Texture2D;
		addGameSpeedStyles[0].normal.background = addGameSpeedStyles[0].hover.background = addGameSpeedStyles[0].active.background = Resources.Load("textures/UI/快进") as Texture2D;
		addGameSpeedStyles[1].normal.background = addGameSpeedStyles[1].hover.background = addGameSpeedStyles[1].active.background = Resources.Load("textures/UI/快进按下") as Texture2D;

		hpPics[0] = Resources.Load("textures/UI/帮助图0") as Texture;

		// Four buy-help pages, matching buyHelpTurn's range of 0 to 3 in OnGUI.
		for(int j=0 ; j < 4 ; j++ ){
			buyHelpTextures[j] = Resources.Load("textures/UI/帮助"+j) as Texture;
		}
		buyHelpStyle.normal.background = buyHelpStyle.hover.background = buyHelpStyle.active.background = buyHelpTextures[0] as Texture2D;


		planeLockT = Resources.Load("textures/UI/集群轰炸机-锁") as Texture;
	}
	
	/// <summary>
	/// Puts the sell button 0.9 units left and the upgrade button 0.9 units right of the tower, 0.1
	/// units up, and restarts the 3-second hide timer.
	/// </summary>
	public virtual void resetUSButton(GameObject temTowerObject){
		USBTimer = Time.time;
		salseButtonObj.transform.position = new Vector3(temTowerObject.transform.position.x - 0.9f, temTowerObject.transform.position.y + 0.1f , temTowerObject.transform.position.z );
		updateButtonObj.transform.position = new Vector3(temTowerObject.transform.position.x + 0.9f, temTowerObject.transform.position.y + 0.1f, temTowerObject.transform.position.z);
	}
	
	public virtual void hideUSButton(){
		salseButtonObj.transform.position = new Vector3(-100,-100,-100);
		updateButtonObj.transform.position = new Vector3(-100,-100,-100);
	}
	
	/// <summary>
	/// Checks the same ray against the floating buttons by object name, up to 20 units. Selling
	/// always acts; upgrading acts only when showUpdateButton allowed it. Both hide the buttons
	/// afterwards.
	/// </summary>
	public virtual void USButtonRayDetect(Ray ray){
		RaycastHit USHit = new RaycastHit();
		if(Physics.Raycast(ray, out USHit , 20)){
			if(USHit.transform.name == "salseButton"){
				salseTemple();
				hideUSButton();
			}else if(USHit.transform.name == "updateButton"){
				if(updateActionFlag){
					updateTemple();
					hideUSButton();
				}
			}
		}
	}

	/// <summary>
	/// Alternates the bomb button between textures 0 and 1 every five frames until
	/// blinkBombButtonFlag is cleared by hideArrowTip or closeBombButtonBlink.
	/// </summary>
	public virtual System.Collections.IEnumerator blinkBombButton (){
		int frames = 0;
		bool tFlag = false;
		blinkBombButtonFlag = true;
		while(blinkBombButtonFlag){
			if(frames % 5 == 0){
				if(tFlag){
					bombPlaneStyle.normal.background = bombPlaneStyle.active.background = bombPlaneStyle.hover.background =  bombPlaneButtonTs[0] as Texture2D;
				}else{
					bombPlaneStyle.normal.background = bombPlaneStyle.active.background = bombPlaneStyle.hover.background =  bombPlaneButtonTs[1] as Texture2D;
				}
				tFlag = !tFlag;
			}
			yield return null;
			frames ++;
		}

	}
	
	/// <summary>
	/// Applies the volumes stored in messageCarrier: the background volume to this object's source,
	/// the effect volume to every sound effect.
	/// </summary>
	public virtual void setupSoundVolume (){
		audio.volume = messageCarrier.bgMusicVolume;
		win_music.audio.volume = messageCarrier.musicVolume;
		fail_music.audio.volume = messageCarrier.musicVolume;
		buttonClickMusic.audio.volume = messageCarrier.musicVolume;
		build.audio.volume = messageCarrier.musicVolume;
		select_tower1_music.audio.volume = messageCarrier.musicVolume;
		moneyNotEnough.audio.volume = messageCarrier.musicVolume;
	}

	

	/// <summary>
	/// Splits the count into two display digits, e.g. 12 gives 1 and 2, and negative counts show 0
	/// and 0. With planes available, levels 2 and 8 show the lock texture unless isFixed is true,
	/// and other levels enable the button. With no planes, the button shows the lock or pressed
	/// texture and planeBombFlag is left unchanged.
	/// </summary>
	public virtual void initCurrentTotalBombPlaneNums (bool isFixed){
		currentTotalBombPlaneNum1 = currentTotalBombPlane / 10;

		currentTotalBombPlaneNum2 = currentTotalBombPlane % 10;
		
		currentTotalBombPlaneNum1 = currentTotalBombPlaneNum1 >= 0 ?currentTotalBombPlaneNum1 : 0;
		
		currentTotalBombPlaneNum2 = currentTotalBombPlaneNum2 >= 0 ?currentTotalBombPlaneNum2 : 0;
		if(currentTotalBombPlane > 0){
			if(cLevel == 2 || cLevel == 8){
				bombPlaneStyle.normal.background =  planeLockT as Texture2D;
				bombPlaneStyle.hover.background = bombPlaneStyle.active.background = planeLockT as Texture2D;
			}else{
				planeBombFlag = true;
				bombPlaneStyle.normal.background =  bombPlaneButtonTs[0] as Texture2D;
				bombPlaneStyle.hover.background = bombPlaneStyle.active.background = bombPlaneButtonTs[1] as Texture2D;
			}
			if(isFixed){
				planeBombFlag = true;
				bombPlaneStyle.normal.background =  bombPlaneButtonTs[0] as Texture2D;
				bombPlaneStyle.hover.background = bombPlaneStyle.active.background = bombPlaneButtonTs[1] as Texture2D;
			}

		}else{
			if(cLevel == 2 || cLevel == 8){
				bombPlaneStyle.normal.background =  planeLockT as Texture2D;
				bombPlaneStyle.hover.background = bombPlaneStyle.active.background = planeLockT as Texture2D;
			}else{
				 bombPlaneStyle.normal.background =  bombPlaneStyle.hover.background = bombPlaneStyle.active.background = bombPlaneButtonTs[1] as Texture2D;
			}
		}
	}

	public virtual void closeBombButtonBlink (){
		blinkBombButtonFlag = false;
	}

	/// <summary>
	/// On each once-per-second tick, swaps each build button's normal texture to the alternate one
	/// when wood is below that tower's cost. The tower 1 button is updated whether or not its
	/// switch is on.
	/// </summary>
	public virtual void powerInspector (){
		if(playersWood < towerCost){
			towerBtn.normal.background = towerBtnT2 as Texture2D;
		}else{
			towerBtn.normal.background = towerBtnT1 as Texture2D;
		}
		if(tower2Switch){
			if(playersWood < totemCost){
				totemBtn.normal.background = totemBtnT2 as Texture2D;
			}else{
				totemBtn.normal.background = totemBtnT1 as Texture2D;
			}
		}
		if(tower3Switch){
			if(playersWood < tower3Cost){
				towerBtn3.normal.background = towerBtn3T2 as Texture2D;
			}else{
				towerBtn3.normal.background = towerBtn3T1 as Texture2D;
			}
		}
		if(tower4Switch){
			if(playersWood < tower4Cost){
				towerBtn4.normal.background = towerBtn4T2 as Texture2D;
			}else{
				towerBtn4.normal.background = towerBtn4T1 as Texture2D;
			}
		}
	}

	//释放组件
	public virtual void relesetex (){
		// Unloads the HUD textures and clears the references, including only the digit textures at
		// the current health and wood indexes. It runs from destroyGameObjects after the level
		// ends, once OnGUI no longer needs them.
		Resources.UnloadAsset(towerBtnT1);
		Resources.UnloadAsset(towerBtnT2);
		Resources.UnloadAsset(totemBtnT1);
		Resources.UnloadAsset(totemBtnT2);
		Resources.UnloadAsset(towerBtn3T1);
		Resources.UnloadAsset(towerBtn3T2);
		Resources.UnloadAsset(towerBtn4T1);
		Resources.UnloadAsset(towerBtn4T2);
		Resources.UnloadAsset(handleTip);
		Resources.UnloadAsset(updateButtonObj.renderer.material.mainTexture);
		Resources.UnloadAsset(leftEnemiesTexture[0]);
		Resources.UnloadAsset(leftEnemiesTexture[1]);
		Resources.UnloadAsset(numsPic[gt1]);
		Resources.UnloadAsset(numsPic[gt2]);
		Resources.UnloadAsset(numsPic[gt3]);
		Resources.UnloadAsset(numsPic[wt2]);
		Resources.UnloadAsset(numsPic[wt3]);
		Resources.UnloadAsset(numsPic[wt4]);
		Resources.UnloadAsset(numsPic[wt5]);

		towerBtnT1 = null;
		towerBtnT2 = null;
		totemBtnT1 = null;
		totemBtnT2 = null;
		towerBtn3T1 = null;
		towerBtn3T2 = null;
		towerBtn4T1 = null;
		towerBtn4T2 = null;
		handleTip = null;
		updateButtonObj.renderer.material.mainTexture = null;
		numsPic[gt1] = null;
		numsPic[gt2] = null;
		numsPic[gt3] = null;
		numsPic[wt2] = null;
		numsPic[wt3] = null;
		numsPic[wt4] = null;
		numsPic[wt5] = null;

		Resources.UnloadAsset(hpPics[0]);
		Resources.UnloadAsset(hpPics[hpPicTurn]);
		for(int i=0 ; i < 4 ; i++){
			Resources.UnloadAsset(buyHelpTextures[i]);
			buyHelpTextures[i] = null;
		}
		for(int i=0 ; i < 10 ; i++){
			Resources.UnloadAsset(numsPic2[i]);
			numsPic2[i] = null;
		}
	}
}

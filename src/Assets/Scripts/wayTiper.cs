/*
 * Moves an enemy along a chain of named waypoints chosen for the current level. Each frame it
 * rotates a child toward the next point and translates toward it. Start reads the level from the
 * "game" object, looks up the last waypoint index for that level, and fills the path arrays by
 * finding objects named with a prefix plus a 1-based number. Each trigger contact with a waypoint
 * on the selected path advances the index, and once the index passes the last waypoint the object
 * destroys itself. lineSelectNum selects path 0, 1 or 2.
 */
using UnityEngine;

[System.Serializable]
public class wayTiper : MonoBehaviour
{
	
	private Transform[] 		wayLine_1;                  //路径1上的一系列点
	private Transform[] 		wayLine_2;                  //路径2上的一系列点
	private Transform[] 		wayLine_3;                  //路径3上的一系列点
	
	
	/// <summary>
	/// Index of the next target point on path 1, advanced only by OnTriggerEnter.
	/// </summary>
	private int 		currentWaypoint1;       	  //当前路径1上的点
	private int 		currentWaypoint2;       	  //当前路径2上的点
	private int 		currentWaypoint3;       	  //当前路径3上的点
	
	
	public int 			obtainziYuan = 10;			//每只敌军队被击败获得分数
	public int 			base_shangHai = 10;		//基地伤害数值
	
	private Transform 	myTransfrorm;
	
	private float 		currentSpeed;				//tank的当前速度
	/// <summary>
	/// Movement speed in units per second, applied in walk.
	/// </summary>
	public float 	accel = 0.6f;                  	//速度
	private float 		rotationDamping = 6;       	//角度ogle
	
	
	private int 		currentLevel;		
	private int			iniAccel;
	
	public GameObject 		tankBoombEffectObj;				//产生爆炸效果
	public AudioSource		death_music;
	public AudioSource		lose_score;					//减分音乐
	
	public int 		i;
	public int 		obtainScore = 1000;

	public int 			currentWaypoint;

	
	//记录选择路径
	public int 		lineSelectNum			= 		0;

	//最后一个天上的点的下标
	int 		lastWayPoint;
  
  //两个方向上的
    public float		angle;
	private float 		angle2;

	private Transform 	nextTargetPosition;
    private Transform 	myTransform;

    private Transform		childPlaneForShowPic;
    public Texture[] 	tankPics = new Texture[16];				//根据方向变化tank图片
	
	public bool			dead = false;
	
	private GameObject 		gameObj;
	public GameObject 		deathParticle;
	private Game			gameScript;								//方便获取当前游戏状态  是否暂停
	
	public bool 			enemyState = false;               		// 表示敌军的状态
	
	private float 		totalEnemies;
	
	//取道lv配置文本
	[System.NonSerialized]
	private static TextAsset way_point_quantity_config = Resources.Load("config_text/way_point_quantity_config") as TextAsset;
	
	public void Awake()
	{
	}

	public void Start () 
	{
		// The int cast truncates, so the default 0.6 becomes 0.
		iniAccel = (int)accel;
		
		myTransform = transform;
		myTransfrorm = transform;
		
		gameObj = GameObject.Find ("game");
		gameScript = gameObj.GetComponent ("Game") as Game;
		// Read only once, so a level change after Start is not seen.
		currentLevel = gameScript.currentLevel;                //只请求一次
		
		// Must run before the arrays are sized, because the size depends on lastWayPoint. A level
		// missing from the table leaves lastWayPoint at 0, so only one point is looked up.
		initLvData ();

		// The arrays have lastWayPoint + 2 slots, of which lastWayPoint + 1 are filled; for
		// example, level 2 gives 12 slots, with waypoints 1–11 in slots 0–10.
		wayLine_1 = new Transform[lastWayPoint + 2];
		wayLine_2 = new Transform[lastWayPoint + 2];
		
		
		//初始化路径上所有点
		initWayPoints (wayLine_1, "waypoint1_", "wayLine_1", lastWayPoint + 1);
		initWayPoints (wayLine_2, "waypoint2_", "wayLine_2", lastWayPoint + 1);
	}
	
	public void Update()
	{
		// All movement happens through this per-frame check.
		adjustISLastWP (lastWayPoint);
	}
	

	
	//沿当前路径前进
	public void walk ()
	{
		
		Quaternion	rotation = Quaternion.identity;
		Vector3		dir = new Vector3 ();
		
		//根据选择的不同路线  选择不同与路径
		if (lineSelectNum == 0)       //路径1
		{
			//获取当前点的位置
			rotation = Quaternion.LookRotation (wayLine_1 [currentWaypoint1].position -								
			myTransform.position);								//方向
			
			// dir is normalized below, so the speed does not depend on the distance to the point.
			dir = wayLine_1 [currentWaypoint1].position - myTransform.position;	//直接return值必须实例化;
		} 
		else if (lineSelectNum == 1)       //地2
		{
			rotation = Quaternion.LookRotation (wayLine_2 [currentWaypoint2].position -
			myTransform.position);								//方向
			
			dir = wayLine_2 [currentWaypoint2].position - myTransform.position;	//直接return值必须实例化;
		} 
		else if (lineSelectNum == 2)								//路3
		{
			rotation = Quaternion.LookRotation (wayLine_3 [currentWaypoint3].position -
			myTransform.position);								//方向
			
			dir = wayLine_3 [currentWaypoint3].position - myTransform.position;	//直接return值必须实例化;
		}
		
		dir = dir.normalized;
		// Only child 0 is rotated. The root is not rotated here, so Translate in the root's local
		// space follows the world direction only while the root itself stays unrotated.
		myTransform.GetChild(0).transform.rotation = rotation;					//让坦克自身朝路径方向转一定角度但图片不转
		// For example, accel 0.6 at 60 fps moves the object about 0.01 units per frame.
		myTransform.Translate (dir * Time.deltaTime * accel);					//让坦克朝路径方向前进
		
		
	}


	
  /// <summary>
  /// Each contact with a matching waypoint adds one to the index, without checking that it is the
  /// expected point, so touching the same point twice advances the index twice.
  /// </summary>
  public void OnTriggerEnter(Collider col) 
  {
  	//获取沿途点在列表中的位置
  	if(lineSelectNum == 0 && col.name.StartsWith("waypoint1"))
  		currentWaypoint1 += 1;
 	else if(lineSelectNum == 1 && col.name.StartsWith("waypoint2"))
  		currentWaypoint2 += 1;
  	else if(lineSelectNum == 2 && col.name.StartsWith("waypoint3"))
  		currentWaypoint3 += 1;
  }
	
	//判断坦克是否到达达最后的路径					方法以lastWP为判断值
	public void adjustISLastWP (int lastWP)
	{
		if (lineSelectNum == 0)
			currentWaypoint = currentWaypoint1;
		else if (lineSelectNum == 1)
			currentWaypoint = currentWaypoint2;
		else if (lineSelectNum == 2)
			currentWaypoint = currentWaypoint3;
		
		// With lastWP 10, indices 0–10 keep walking and index 11 destroys the object; any larger
		// index does neither.
		if (currentWaypoint <= lastWP)         //如果当前路径还没走完
			walk ();
		else if (currentWaypoint == lastWP + 1)  //如果当前的路径已经走完
			Destroy (gameObject);                 //自身物体被销毁
	}
	
	//数组和gameobject比较
	public void initWayPoints (Transform[] wayPointsArray, string prefix, string tagName, int lastWayPoint)
	{
		int a = 0;
		string pointName = null;
		
		for (; a < lastWayPoint; a++)
		{
			// Names are 1-based: slot 0 receives prefix + "1".
			pointName = prefix + (a+1);															//"waypoint1_" + x;流水号点
			// If no object has that name, Find returns null and the .transform access throws.
			wayPointsArray [a] = GameObject.Find (pointName).transform;								//用pointName流水号点查找对应点 板上的路径线下对应的点
			wayPointsArray [a].tag = tagName;														//点加上路径1的tag为"wayLine_1"
		}
		
	}
	
	public void initLvData ()
	{
// Last waypoint index per level; for example, level 5 gives 28, so points 1–29 are looked up.
if (currentLevel == 2) 		  { 		lastWayPoint = 10;  }
else if(currentLevel == 3)	  { 		lastWayPoint = 23;  }				//完成
else if(currentLevel == 4)	  { 		lastWayPoint = 23;  }
else if(currentLevel == 5)	  { 		lastWayPoint = 28;  }
else if(currentLevel == 6)	  { 		lastWayPoint = 10;  }
else if(currentLevel == 7)	  { 		lastWayPoint = 13;  }
else if(currentLevel == 8)	  { 		lastWayPoint = 9;   }
else if(currentLevel == 9)	  { 		lastWayPoint = 10;  }
else if(currentLevel == 10)	  { 		lastWayPoint = 18;  }
else if(currentLevel == 11)	  { 		lastWayPoint = 16;  }
else if(currentLevel == 12)	  { 		lastWayPoint = 13;  }		
	}
	
}

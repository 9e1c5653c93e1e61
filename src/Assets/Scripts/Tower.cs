/*
 * A turret that rescans once a second for the nearest object tagged "enemyAim" within range, and
 * fires at it every shootTimeSeconds while the game isn't paused. Firing turns the turret toward
 * the target and converts its heading into one of eight sprite directions, which also selects the
 * muzzle point in fps. It then spawns an optional muzzle effect there and launches a projectile
 * along the turret's forward axis. Start also spawns a range marker scaled by hitRange.
 */
using UnityEngine;


[System.Serializable]
		public class Tower : MonoBehaviour
		{
				string 						ttag = "enemyAim";			//搜索给target范围标志
				
				public Transform 			target;						//Tower  和当前          子弹目标
				private Transform 			closestEnemy;				//最近的目标
				/// <summary>
				/// Compared against squared distance in getClosestEnemy, so it holds the range
				/// squared: a radius of 5 needs 25.
				/// </summary>
				public float 		hitDistance ;				//子弹半径
				public float 		shootTimeSeconds = 2.0f;	//开火间隔
				public float 		hitRange;                	//
				private float 		startTime;					
				private int 		shootTimeLeft;				//剩余开火时间
				public GameObject 			projPrefab;					//子弹
				public float 		initialSpeed = 8.0f;		//子弹速度
				public Vector3 			targetDir;					// 目标方向

				public AudioClip 			fire;						//开火声音
				public int 			explodePoint;				//爆炸点下标
				public GameObject 			explodeObj;					//爆炸物体
				public Texture[] 			towerPics = new Texture[8];	//塔方向图片数组 大小8
				private float 				dist;						//子弹到目标距离
				public Transform 			childPlaneForShowPic;		//用于显示的子平面
				public Transform[] 			fps = new Transform[8];		//火炮点
				public Transform 			relativeDir;				//相对方向 不会转向


		private Transform myTransform;	
  
		public void Start ()
		{
        audio.volume = messageCarrier.musicVolume;
			
			// The target is refreshed only once a second, so between scans it may still refer to
			// an object that has since moved out of range; a scan that finds nothing sets it to
			// null.
			myTransform = transform;
			//获取对象
			InvokeRepeating ("getClosestEnemy",0,1.0f);
			
			audio.clip = fire;
			audio.volume = messageCarrier.musicVolume;
			audio.Stop ();			//此时不发声!!
			
			//初始化射击范围
			GameObject 			tHitRange = (GameObject)Resources.Load ("Prefabs/drawHitRange");
			tHitRange = (GameObject)Instantiate (tHitRange, transform.root.position, Quaternion.identity);
			tHitRange.transform.localScale = new Vector3 (hitRange, 1, hitRange);
			
			audio.enabled = true;
		}
	
  
		public void Update ()
		{
			if(!Game.pause && target != null)							//防止游戏暂停时 造成音乐障碍  判断游戏是否暂停
			{
				Debug.DrawLine(transform.position, target.position, Color.yellow);		//在画面里显示编码线  坦克和塔之间
				
				
				targetDir = target.position - myTransform.position;									// 获取塔目标向量
				
				// The int cast truncates to whole seconds, so a 2.5-second interval actually waits
				// 3 seconds. Because startTime begins at 0, the first shot can fire as soon as a
				// target appears.
				shootTimeLeft = (int) (Time.time - startTime);
				
				if (shootTimeLeft >= shootTimeSeconds)		//若未发射 射击一次
				{
					Fire ();
					startTime = Time.time;
					shootTimeLeft = 0;
				}
			}
		}
	
		public void Fire ()
		{
			if(Game.soundSwitch)		audio.PlayOneShot (fire);
			
			myTransform.LookAt (target);
			
			// The first angle is the turret's rotation away from world identity (0–180). When the
			// angle to relativeDir is under 90, it is mirrored to 360 minus itself, spreading the
			// heading over a full circle.
			float 				tempAngle = Quaternion.Angle(myTransform.rotation, Quaternion.identity), 		
								tempAngle2 = Quaternion.Angle(transform.rotation, relativeDir.rotation);			//获取当前父平面和绝对方向角度
			if(tempAngle2 < 90)			tempAngle = 360 - tempAngle;
	
			// Must run before the effect and the projectile, because it sets explodePoint, which
			// picks the muzzle they spawn at.
			changeTowerPic(towerPics, tempAngle);										//获取当前的角度转换后的塔图片方向
			
			if(explodeObj)							initExplodeEfect(explodePoint, explodeObj);								//产生发射炮弹时的爆炸效果
			
			GameObject newProj = Instantiate (projPrefab, fps[explodePoint].position, target.rotation) as GameObject; 		//新弹丸
			newProj.transform.LookAt (target);
			
			targetDir = target.position - myTransform.position; 										// 获取塔目标向量
			// The velocity uses the turret's forward axis after LookAt, so the projectile flies
			// toward where the target was at the moment of firing; it does not follow it
			// afterwards.
			newProj.rigidbody.velocity = myTransform.TransformDirection (Vector3.forward * initialSpeed); 		// 向目标赋予速度  同时改变 方向键
			
		}
		
		public void getClosestEnemy ()
		{
			GameObject[] 		gos = GameObject.FindGameObjectsWithTag (ttag);            //返回搜索范围内同一tag变量
			float 				distance = Mathf.Infinity;
			
			Transform 			closestEnemyTemp = null;         
			
			Vector3  			diff;
							
			
			foreach (GameObject go in gos) 										//没搜索到 数组值为零
			{
				diff = go.transform.position - myTransform.position;
				
				dist = diff.sqrMagnitude;
				
				// Keeps the smallest squared distance below hitDistance; for example, with
				// hitDistance 25, enemies at squared distances 30 and 16 leave only the 16 one as
				// the target.
				if (dist >= hitDistance || dist >= distance)  	{   continue;  }		//	距离小时瞄准
				else
				{
					distance = dist;
					closestEnemyTemp = go.transform;
				}
			}
			
			target = closestEnemyTemp;                    		//找到返回对象
			
		}
	
		//爆炸效果和烟火效果
		public void initExplodeEfect (int explodePoint, GameObject explodeObj)
		{
			Instantiate (explodeObj,
			fps [explodePoint].position, 
			fps [explodePoint].rotation);
		}
		
		//改变图片
		public void changeTowerPic (Texture[] towerPics, float angle)
		{
			//根据方向产生改变图片角度显示
			if (angle < 22.5f || angle > 337.5f) 					//开炮		正方向							0   探弹头   		
			{
				// Each 45° sector maps to the texture and muzzle with the same index. An angle
				// exactly on a boundary, such as 22.5 or 67.5, matches no branch and leaves the
				// previous picture and explodePoint in place.
				explodePoint = 2;
				childPlaneForShowPic.renderer.material.mainTexture = towerPics [2];
			} 
			else if (angle > 22.5f && angle < 67.5f) 
			{
				explodePoint = 3;
				childPlaneForShowPic.renderer.material.mainTexture = towerPics [3];
			} 
			else if (angle > 67.5f && angle < 112.5f) 				//左							上这边都是示意的图面
			{
				explodePoint = 4;
				childPlaneForShowPic.renderer.material.mainTexture = towerPics [4];
			} 
			else if (angle > 112.5f && angle < 157.5f) 
			{
				explodePoint = 5;
				childPlaneForShowPic.renderer.material.mainTexture = towerPics [5];
			} 
			else if (angle > 157.5f && angle < 202.5f) 				//12点方向
			{
				explodePoint = 6;
				childPlaneForShowPic.renderer.material.mainTexture = towerPics [6];
			} 
			else if (angle > 202.5f && angle < 247.5f) 
			{
				explodePoint = 7;
				childPlaneForShowPic.renderer.material.mainTexture = towerPics [7];
			} 
			else if (angle > 247.5f && angle < 292.5f) 
			{
				explodePoint = 0;
				childPlaneForShowPic.renderer.material.mainTexture = towerPics [0];
			} 
			else if (angle > 292.5f && angle < 337.5f) 				
			{
				explodePoint = 1;
				childPlaneForShowPic.renderer.material.mainTexture = towerPics [1];
			}	
		}
}

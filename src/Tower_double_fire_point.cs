/*
 * Drives a tower that, once a second, takes the nearest "enemyAim" object within range as its
 * target, and fires at it every few seconds while one exists. Start schedules the search and
 * spawns a range marker. Update times the shots, and Fire aims, launches a projectile and picks
 * one of eight tower textures from the aim angle. fired stays true for a short while after each
 * shot.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tower_double_fire_point : MonoBehaviour
{

	string ttag = "enemyAim";// name of tag to be searched
	public Transform target; //The enemy tank's transform we are trying to hit.
	public Transform closestEnemy;
	float dist; //dist between this point and the target enemy
	/// <summary>
	/// Compared against squared distance, so this is a squared range: 25 admits enemies within 5
	/// units.
	/// </summary>
	public float hitDistance; // to find the closest enemy
	public float hitRange = 0.5f; // range of hit effect
	float startTime;
	int shootTimeLeft;
	public float shootTimeSeconds = 2f;
	public GameObject projPrefab;
	public float initialSpeed = 8.0f;
	public Vector3 targetDir = Vector3.zero;
	public AudioClip fire;
	public int firePoint = 0;//0~7 spriteOrders,decide which fire point to be used to fire
	public GameObject explodeObj;
	public Texture[] towerPics = new Texture[8];//towers variant texuters
	public Transform childPlaneForShowPic;
	public Transform[] fps = new Transform[8];
	/// <summary>
	/// Fire compares the tower's rotation with this one to decide which half-circle the aim angle
	/// falls in.
	/// </summary>
	public Transform relativeDir = null;
	public bool fired = false;
	Transform myTransform;
	float angle;
	float angle2;
	
	public virtual void Start () {
		myTransform = transform;
		// The target is only refreshed here, so it can lag up to a second behind enemies entering
		// or leaving range.
		InvokeRepeating ("getClosestEnemy", 0, 1);//instead of using Update and constantly checking, which starves the CPU
		audio.clip = fire;
		audio.Stop ();
		audio.volume = messageCarrier.musicVolume ;
		
		GameObject hitEffect = (GameObject)Resources.Load("Prefabs/drawHitRange");	
		
		// The range marker sits at the root object's position, scaled uniformly by hitRange.
		hitEffect = (GameObject)Instantiate( hitEffect,  transform.root.position, Quaternion.identity );
		hitEffect.transform.localScale = new Vector3(hitRange,hitRange,hitRange);
		
		audio.enabled = true;
		fired = false;
	} 
	
	public virtual void Update () {
		
		if(!Game.pause)
		{
			// The cast truncates to whole seconds. With shootTimeSeconds 2, an elapsed 1.9 s gives
			// 1 and does not fire, while 2.3 s gives 2 and fires.
			shootTimeLeft = (int)(Time.time - startTime);
			if ( shootTimeLeft >= shootTimeSeconds && target != null ) 
			{ 
				StartCoroutine(Fire ());
				// Restarting the clock only after a shot means time spent without a target lets
				// the next shot fire at once when a target appears.
				startTime = Time.time;
				shootTimeLeft = 0; 
			}
		
		}
		
	}
	public virtual IEnumerator  Fire ()
	{
		if (Game.soundSwitch) audio.PlayOneShot(fire);
		
		myTransform.LookAt(target);
		var go = (GameObject)Instantiate(projPrefab,myTransform.position,target.rotation) ;
		go.transform.LookAt(target);
		targetDir = target.position - myTransform.position;
		go.rigidbody.velocity = myTransform.TransformDirection (Vector3.forward * initialSpeed);
		
		// Quaternion.Angle only yields 0 to 180. When the rotation relative to relativeDir is
		// under 90, the angle is mirrored to 360 - angle, which spreads the result over a full
		// circle. For example, 30 becomes 330.
		angle = Quaternion.Angle(myTransform.rotation,Quaternion.identity);
		angle2 = Quaternion.Angle(transform.rotation,relativeDir.rotation);
		if(angle2 >= 90){}
		else{
			angle = 360 - angle;
		}
		changeTowerPic(towerPics,angle);
		
		fired = true;
		// fired is true for 0.4 s after each shot, for anything that polls it.
		yield return new WaitForSeconds(0.4f);
		fired = false ;
		
	}
	
	
	
	//when target transform becomes NULL because the target enemy is destroyed
	public virtual  void  getClosestEnemy ()
	{
		GameObject[] candidates = GameObject.FindGameObjectsWithTag (ttag);
		// Starts at infinity so the first candidate inside hitDistance always wins.
		float distToBeat = Mathf.Infinity;
		Transform closest = null;
		foreach (GameObject candidate in candidates)
		{
			Vector3 delta = candidate.transform.position - myTransform.position;
			dist = delta.sqrMagnitude;
			if((dist<hitDistance) && (dist<distToBeat))
			{
				distToBeat = dist;
				closest = candidate.transform;
			}
		}
		
		// Becomes null when no tagged object is in range, which stops Update from firing.
		target = closest;
		
		Debug.Log("fire l e ");
		Debug.Log("target==null === "+(target == null));
	}
	
	public virtual void  initExplodeEfect ( Transform firePoint ,   GameObject explodeObj)
	{
		Instantiate( explodeObj,  firePoint.position, firePoint.rotation );
	} 
	
	public virtual void  changeTowerPic ( Texture[] towerPics ,   float angle)
	{
		
		// There are eight 45-degree sectors centred on multiples of 45. Angle 0 picks index 2, 90
		// picks 4, 180 picks 6 and 270 picks 0. For example, 100 falls in 67.5 to 112.5 and gives
		// index 4.
		if((angle >337.5)||(angle<22.5)){
			firePoint = 2;
			childPlaneForShowPic.renderer.material.mainTexture = towerPics[2];
		}
		else if((angle>22.5)&&(angle<67.5)){
			firePoint = 3 ;
			childPlaneForShowPic.renderer.material.mainTexture = towerPics[3];
		}
		else if((angle>67.5)&&(angle<112.5)){
			firePoint = 4 ;
			childPlaneForShowPic.renderer.material.mainTexture = towerPics[4];
		}
		else if((angle>112.5)&&(angle<157.5)){
			firePoint = 5 ;
			childPlaneForShowPic.renderer.material.mainTexture = towerPics[5];
		}
		else if((angle>157.5)&&(angle<202.5)){
			firePoint = 6 ;
			childPlaneForShowPic.renderer.material.mainTexture = towerPics[6];
		}
		else if((angle>202.5)&&(angle<247.5)){
			firePoint = 7 ;
			childPlaneForShowPic.renderer.material.mainTexture = towerPics[7];
		}
		else if((angle>247.5)&&(angle<292.5)){
			firePoint = 0 ;
			childPlaneForShowPic.renderer.material.mainTexture = towerPics[0];
		}
		else if((angle>292.5)&&(angle<337.5)){
			firePoint = 1 ;
			childPlaneForShowPic.renderer.material.mainTexture = towerPics[1];
		}
		
		
		
	}
	
}

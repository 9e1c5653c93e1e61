/*
 * Once enabledFlag is set, the plane flies right at 8 units per second. Every throwBombUnit units
 * it drops a bomb and three ground blasts. Past x 8 it stops and sets the game's
 * planeBombReleaseFlag. Blasts land in the z band between bombEffectOffsetBottom and
 * bombEffectOffsetTop.
 */
using UnityEngine;

public class bombPlane : MonoBehaviour
{
	//fly Position
	private Transform tr;

	//Bomb Alternation
	public GameObject bombPrefab;
	public float initBombAlternationDist;

	//plane атак
	private float distFromPrimaryPoint;
	private Vector3 primaryPoint;
	public bool enabledFlag; //do not fly,wait until we call it

	//Bomb Effect
	public GameObject bombEffectPrefab;

	//game
	private Game gameJs;

	//just fake, just to compare with tank Alternation dist
	public float bombEffectOffsetTop;
	public float bombEffectOffsetBottom;

	public GameObject bombBullet;

	//fly dist alternation
	public float flyDistTem;
	private float throwBombUnit;

	public AudioClip bombAudio;

	public void Start () {
		tr = transform;
		// Bomb spacing is measured from this Start position, not from where the plane is placed
		// when launched.
		primaryPoint = tr.position;
		
		gameJs = GameObject.Find("game").GetComponent(typeof(Game)) as Game;
		
		throwBombUnit = 2;
		flyDistTem = 2;
		bombEffectPrefab = Resources.Load("Prefabs/_tanks/tankBoomb") as GameObject ;
		
		if(Game.cLevel ==2 ) bombBullet = Resources.Load("Prefabs/planeBomb_lv2") as GameObject ;
		else bombBullet = Resources.Load("Prefabs/planeBomb") as GameObject ;
		
		transform.audio.volume = messageCarrier.musicVolume;
	}

	public void Update () {
		if(enabledFlag){ //do not fly ,wait until we call
				Vector3 currPoint = tr.position;		
				distFromPrimaryPoint = Vector3.Distance(primaryPoint,currPoint);
				
				//越出屏幕		
				if(tr.position.x > 8){
					enabledFlag = false;
					gameJs.planeBombReleaseFlag = true;
				}
				
				// With both set to 2, bombs drop once the distance passes 2, 4, 6 and so on, and
				// each drop raises the threshold by throwBombUnit.
				if(distFromPrimaryPoint > flyDistTem){
						
					//give off bmob effect
					Instantiate(bombEffectPrefab,new Vector3(tr.position.x - UnityEngine.Random.Range(0,1f),0.1f,UnityEngine.Random.Range(bombEffectOffsetBottom,bombEffectOffsetTop)),Quaternion.identity);
					Instantiate(bombEffectPrefab,new Vector3(tr.position.x - UnityEngine.Random.Range(0,1f),0.1f,UnityEngine.Random.Range(bombEffectOffsetBottom,bombEffectOffsetTop)),Quaternion.identity);
					Instantiate(bombEffectPrefab,new Vector3(tr.position.x - UnityEngine.Random.Range(0,1f),0.1f,UnityEngine.Random.Range(bombEffectOffsetBottom,bombEffectOffsetTop)),Quaternion.identity);
				
					//产生炸弹 自己飞的
					Instantiate(bombBullet,tr.position,Quaternion.identity);
					
					flyDistTem = flyDistTem + throwBombUnit;
				}
				
				tr.Translate(Vector3.right * Time.deltaTime * 8);
		}
		
	}
}

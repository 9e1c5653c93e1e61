/*
 * A lane marker the player taps. A click or touch on its collider copies the lane's z centre and
 * offsets onto the shared "bombPlane" and launches it. It also spends one bomb on the Game
 * component and hides the marker's root. On level 2 it drives the tutorial: eligible lanes blink,
 * and a tap pauses the game.
 */
using System.Collections;
using UnityEngine;

//产生炸弹的线条的提示
public class bombLineSelect : MonoBehaviour
{
	public float lineCenter;
	public float lineOffsetTop;
	public float lineOffsetBottom;

	private GameObject bombPlaneObj;//必定有一架飞机飞过去
	private bombPlane bombPlaneJs;
	private GameObject gameObj;
	private Game gameJs;

	private Texture primaryTexture;
	private Texture gray_texture;
	private int changeSign = 0;

	private bool enableSwitch;

	public void Start () {

		bombPlaneObj = GameObject.Find("bombPlane");
		bombPlaneJs = bombPlaneObj.GetComponent(typeof(bombPlane)) as bombPlane;
		
		gameObj = GameObject.Find("game");
		gameJs = gameObj.GetComponent(typeof(Game)) as Game;
		
		enableSwitch = true;
		
		// On level 2, lanes whose lineOffsetBottom is at least -3 blink, and those at most -3
		// ignore input. A value of exactly -3 does both.
		if(Game.cLevel ==2 && lineOffsetBottom >= -3){
			gray_texture = Resources.Load("textures/UI/arrow_gray") as Texture;
			primaryTexture = gameObject.renderer.material.mainTexture;
			StartCoroutine(this.blink());	
		}
		
		if(Game.cLevel ==2 && lineOffsetBottom <= -3) enableSwitch = false;
	}

	public void Update () {
		if(enableSwitch){
			if(Input.GetMouseButtonDown(0)){
				Vector3 touchPos = Input.mousePosition;
				Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
				
				RaycastHit hit;
				// The raycast reaches 20 units, and only a hit on this marker's own collider
				// counts.
				if(Physics.Raycast(ray, out hit ,20)){
					if(hit.collider.gameObject == gameObject){
					
						goBomb();
						
						//2级新手引导
						if(Game.cLevel ==2){
							gameJs.pauseMethod();
							gameJs.showHandTip = false;
						}
					}
				}
			}
			
			foreach(Touch touch in Input.touches)
			{
				// Began, Moved and Stationary all count, so a finger that slides onto the marker
				// also triggers it.
				if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began)
				{
					Vector3 touchPos = touch.position;
					Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
					
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit ,20)){
						if(hit.collider.gameObject == gameObject){
							
							goBomb();
							
							//2级新手引导
							if(Game.cLevel ==2){
								gameJs.pauseMethod();
								gameJs.showHandTip = false;
							}
						}
					}
				}
			}
		}
	}

	public void goBomb(){
		bombPlaneJs.bombEffectOffsetTop = lineOffsetTop;
		bombPlaneJs.bombEffectOffsetBottom = lineOffsetBottom;
		bombPlaneJs.flyDistTem = 2;
				
		//调出回合轰炸	
		Vector3 planePos = bombPlaneJs.gameObject.transform.position;
		// transform.position returns a copy, so each edit goes through a local Vector3 and is
		// assigned back. The plane restarts at x -6.
		planePos.z = lineCenter;
		bombPlaneJs.gameObject.transform.position = planePos;
		planePos = bombPlaneJs.gameObject.transform.position;
		planePos.x = -6;
		bombPlaneJs.gameObject.transform.position = planePos;
		bombPlaneJs.enabledFlag = true;
		
		gameJs.currentTotalBombPlane -=1;
		gameJs.bombUseTimes +=1;
		gameJs.initCurrentTotalBombPlaneNums(true);
		
		bombPlaneJs.gameObject.audio.Play(); //声波响声
				
		// Turns off the whole hierarchy under this marker's root, so this Update takes no further
		// input.
		transform.root.gameObject.SetActiveRecursively(false);
	}

	//呼吸效果
	public IEnumerator blink(){
		while(this){
			if(changeSign == 0){
				gameObject.renderer.material.mainTexture = primaryTexture;
				changeSign = 1;
			}else{
				gameObject.renderer.material.mainTexture = gray_texture;
				changeSign = 0;
			}

			yield return new WaitForSeconds(1);
		}
	}
}

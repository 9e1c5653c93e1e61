/*
 * Mission briefing screen for the level held in the static selectLv. Start sizes every area from
 * the screen and loads the shared textures. loadLevelData and releseOldLevelData load and free the
 * per-level story, mission and map images. Update scrolls the story image by touch and eases it
 * back inside its limits. OnGUI draws the screen, or a black loading screen once missionbg is
 * null, together with the start and back buttons.
 */
using UnityEngine;

public class missionMenu : MonoBehaviour {
	
	private float sw;
	private float sh;
	private Texture genTextT;
	private Texture missionTextT;
	
	private Texture commonBg;
	
	private Rect genTextGroupRect;
	
	private Rect genTextEreaRect;
	
	public Rect currentMapRect;
	
	private Rect missionTextEreaRect;
	
	
	public Texture missionbg;
	public Texture textbg;
	private Texture currentMap;
	
	private Texture loadingProgressBg;
	private Texture loadingProgress;
	
	
	[System.NonSerialized]
	public static int selectLv;
	public GameObject selectLvMenuObj;
	private SelectLevel SelectLevelJs;
	

	private Rect startGameButtonRect;
	private Rect backButtonRect;
	public GUIStyle startGameStyle;
	public GUIStyle backStyle;
	
	
	
	private float yOffset;
	private float touchLeftEdge;
	private float touchTopEdge;
	private float touchRightEdge;
	private float touchBottomEdge;
	
	private Touch touch;
	
	
	private	Vector3 mousePositionNew;	
	private Vector3 mousePositionOld;
	
	
	private bool loadFlag;
	
	
	
	
	private Rect loadingBgRect;
	private Rect loadingProgressRect;
	
	public AsyncOperation ao;
	
	 private  bool  showbutton ;
	
	   public Texture BlackBG;
	    public Texture Loding;
		  public  virtual void  Start (){
			
			sw=Screen.width;
			sh=Screen.height;
			
			// -1 is SleepTimeout.NeverSleep, which keeps the screen on while this menu runs.
			Screen.sleepTimeout=-1;
			
			
			
			genTextGroupRect=new Rect(0.09375f*sw , 0.083f*sh, 0.356f*sw, 0.75f*sh);
			
			// The story image is 1.157 screen heights tall inside a group 0.75 high, so it is
			// clipped by the group and scrolled by changing its y.
			genTextEreaRect=new Rect(0, 0, 0.356f*sw, 1.157f*sh);
			
			currentMapRect=new Rect(0.49f*sw , 0.0729f*sh, 0.43125f*sw, 0.427f*sh);
			
			missionTextEreaRect=new Rect(0.5f*sw , 0.535f*sh, 0.4125f*sw, 0.395f*sh);
			
			startGameButtonRect=new Rect(0.12f*sw , 0.88f*sh, 0.08f*sw, 0.08f*sh);
			backButtonRect=new Rect(0.32f*sw , 0.88f*sh, 0.08f*sw, 0.08f*sh);
			
			loadingBgRect=new Rect(0.2f*sw , 0.03f*sh, 0.6f*sw, 0.03f*sh);
			loadingProgressRect=new Rect(0.2f*sw , 0.03f*sh, 0, 0.03f*sh);
			
			// Lowest allowed y: 0.75 - 1.157 = -0.407 screen heights, where the bottom of the
			// image meets the bottom of the group.
			yOffset=-0.407f*sh;
			
			// The touch bounds reuse the numbers of genTextGroupRect.
			touchLeftEdge=0.09375f*sw;
			touchTopEdge= 0.083f*sh;
			touchRightEdge=0.356f*sw+0.09375f*sw;
			touchBottomEdge= 0.083f*sh+0.75f*sh;
			
			
			
			initTextures();
			
			
			showbutton=true;
			
	}
	
	
	 public  virtual void  Update (){
		if(Input.touchCount>=1){
			touch=Input.GetTouch(0);
			if(touch.position.y>touchTopEdge){
				if(touch.position.y<touchBottomEdge){
					if(touch.position.x>touchLeftEdge){
						if(touch.position.x<touchRightEdge){
							
							// Touch y grows upward while GUI y grows downward, so subtracting the
							// delta moves the image with the finger.
							genTextEreaRect.y-=touch.deltaPosition.y;
						}
					}
				}
			}
		}
		
		// Past either limit the image is pulled back by at most 5 pixels per frame instead of
		// snapping, e.g. y=12 reaches 0 in three frames.
		if(genTextEreaRect.y>0){
			
			genTextEreaRect.y=Mathf.MoveTowards(genTextEreaRect.y,0 , 5);
			
		}
		
		if(genTextEreaRect.y<yOffset){
			
			genTextEreaRect.y=Mathf.MoveTowards(genTextEreaRect.y,yOffset , 5);
		}
	}
	
	
	 public  virtual void  OnGUI (){
		
		// missionbg is nulled by the start button, so this loading screen shows while the chosen
		// scene loads.
		if(missionbg==null){
		   GUI.DrawTexture(new Rect(0, 0, sw, sh), BlackBG);
		GUI.DrawTexture(new Rect(sw*0.3f, sh*0.35f, sw*0.35f, sh*0.18f*0.75f), Loding);
		}
		if(missionbg!=null){
		
			GUI.DrawTexture(new Rect(0, 0, sw, sh),commonBg);
			
			GUI.DrawTexture(new Rect(0, 0, sw, sh),missionbg);
			
			GUI.BeginGroup(genTextGroupRect);
				GUI.DrawTexture(genTextEreaRect,genTextT);
			GUI.EndGroup();
			
			GUI.DrawTexture(currentMapRect,currentMap);
			
			GUI.DrawTexture(missionTextEreaRect,missionTextT);
		}
		if(showbutton){
			if(GUI.Button(startGameButtonRect,"",startGameStyle)){
				
				 print("selectLv="+selectLv);
				  // After the load call, the menu textures are unloaded and nulled, and showbutton
				  // is cleared so neither button can be pressed again.
				  Application.LoadLevel(selectLv);
				   SelectLevelJs=selectLvMenuObj.GetComponent("SelectLevel") as SelectLevel;
					SelectLevelJs.unload();
				    Resources.UnloadAsset(missionbg);
					Resources.UnloadAsset(loadingProgress);
					Resources.UnloadAsset(loadingProgressBg);
					Resources.UnloadAsset(commonBg);
					commonBg=null;
					missionbg =null;
					loadingProgress=null;
					loadingProgressBg=null;
				
				
				  Resources.UnloadUnusedAssets();
				 showbutton=false;
					}
			if(GUI.Button(backButtonRect,"",backStyle)){
				selectLvMenuObj.active=true;
				this.gameObject.active=false;
				Resources.UnloadUnusedAssets();
				
			}
			
		}
		
		
		
		
		
		if(loadFlag){
			if(ao!=null){
				GUI.DrawTexture(loadingBgRect , loadingProgressBg);
				// The bar width scales with progress, e.g. 0.5 gives 0.3 screen widths.
				GUI.DrawTexture(new Rect(0.2f*sw , 0.03f*sh, 0.6f*sw*ao.progress, 0.03f*sh), loadingProgress);
			}
		}
		
		
		if(ao!=null){
			
			
			GUI.Label(new Rect(sw*0.1f,sh*0.9f,sw*0.3f,sh*0.2f), "Progress=="+ao.progress);
		}
		
		
	}
	
	public virtual void loadLevelData(int selectLv){
		// Textures are looked up by level number, e.g. level 5 loads task_gut_5.
		genTextT=Resources.Load("textures/gut/task_gut_"+selectLv)as Texture;
		missionTextT=Resources.Load("textures/gut/task_mission_"+selectLv)as Texture;
		currentMap=Resources.Load("textures/gut/task_map_"+selectLv)as Texture;
	}
	
	public virtual void releseOldLevelData(){
		// Only levels above 2 have their images freed here.
		if(selectLv>2){
			Resources.UnloadAsset(genTextT);
			Resources.UnloadAsset(missionTextT);
			Resources.UnloadAsset(currentMap);
			genTextT=null;
			missionTextT=null;
			currentMap=null;
			Resources.UnloadUnusedAssets();
			Debug.Log("卸载山一贯的图");
		}
	}
	
	 public virtual void  initTextures (){
		 // The start button does not unload BlackBG or Loding, so the loading screen can still
		 // draw them.
		 BlackBG =   Resources.Load("textures/UI/BLACK")as Texture;
		  Loding =  Resources.Load("textures/UI/loading")as Texture;
		loadingProgressBg=Resources.Load("textures/UI/healthRed") as Texture;
		loadingProgress=Resources.Load("textures/UI/healthGreen") as Texture;
		missionbg= Resources.Load("textures/gut/task_bg")as Texture;
		commonBg=Resources.Load("textures/UI/通用背景")as Texture;
		
		startGameStyle.normal.background=Resources.Load("textures/gut/任务界面-开始")as Texture2D;
		startGameStyle.hover.background=startGameStyle.active.background=Resources.Load("textures/gut/任务界面-开始-按下")as Texture2D;
		
		backStyle.normal.background=Resources.Load("textures/gut/任务界面-返回")as Texture2D;
		backStyle.hover.background=backStyle.active.background=Resources.Load("textures/gut/任务界面-返回-按下")as Texture2D;
	}
}

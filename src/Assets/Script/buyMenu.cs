/*
 * Shop screen that trades saved score for one extra bomb plane per exchange, at a price that rises
 * with every exchange. Start reads the score, bomb-plane total and exchange count from
 * PlayerPrefs, splits them into digits and loads the digit and button textures. OnGUI draws every
 * number as a row of digit images and handles the exchange and back buttons. Each helper writes
 * its value back to PlayerPrefs, so the stored values stay in step with what is shown.
 */
using UnityEngine;

public class buyMenu : MonoBehaviour {

	public Texture bgTexture;
	public Texture buyBg;
	public GUIStyle backStyle;
	public GUIStyle[] exchangeStyles=new GUIStyle[2];
	/// <summary>
	/// Index into exchangeStyles: 0 when the score covers the price and the button works, 1 when it
	/// does not.
	/// </summary>
	private int exchangeStyleTurn;

	
	private float sw;
	private float sh;
	
	public GameObject parentMenu;
	
	private Rect exchangeRect;
	public Texture[] numsPic=new Texture[10];
	
	private int currentTotalBombPlane;
	private int bombPlneNum1;
	private int bombPlneNum2;
	
	
	private int currentPositionScore;
	/// <summary>
	/// Six decimal digits, most significant first; each is used as an index into numsPic.
	/// </summary>
	private int[] positionScoreNums=new int[6];
	private Rect[] positionScoreNumRects=new Rect[6];
	
	private SelectLevel SelectLevelJs;
	
	private Rect bombPlneNum1Rect;
	private Rect bombPlneNum2Rect;
	
	/// <summary>
	/// Price of the next exchange, recomputed by caculateNeedScoreNums from exchangeCounter.
	/// </summary>
	private int needScore ;
	private int exchangeCounter;
	private int[] needScoreNums=new int[6];
	private Rect[] needScoreNumRects=new Rect[6];
	
	public virtual void Start(){
		currentPositionScore=PlayerPrefs.GetInt("positionScore");
		currentTotalBombPlane=PlayerPrefs.GetInt("currentTotalBombPlane");
		exchangeCounter=PlayerPrefs.GetInt("exchangeCounter");
		initTotalBombPlaneNum();
		initPositionNums();
		// Runs after the score is read, so exchangeStyleTurn is decided against the stored
		// balance.
		caculateNeedScoreNums();
		sw=Screen.width;
		sh=Screen.height;
		bgTexture=Resources.Load("textures/UI/通用背景") as Texture;
		buyBg=Resources.Load("textures/UI/商店界面-底图") as Texture;
		
		backStyle.normal.background=Resources.Load("textures/UI/选关界面-退出-亮") as Texture2D;
		backStyle.hover.background=backStyle.active.background=Resources.Load("textures/UI/选关界面-退出-暗") as Texture2D;
		
		exchangeStyles[0].normal.background =Resources.Load("textures/UI/商店界面-兑换-亮") as Texture2D;
		exchangeStyles[0].hover.background =exchangeStyles[0].active.background= Resources.Load("textures/UI/商店界面-兑换-暗") as Texture2D;
		exchangeStyles[1].normal.background =exchangeStyles[1].hover.background=exchangeStyles[1].active.background= Resources.Load("textures/UI/商店界面-兑换-灰") as Texture2D;
		for(var i=0;i<6;i++){
			// Six equal slots 0.015 screen widths apart, so the digits sit side by side from left
			// to right.
			positionScoreNumRects[i]=new Rect(0.35f*sw+i*0.015f*sw , 0.327f*sh, 0.015f*sw, 0.03f*sh);
		}
		for(var ii=0;ii<6;ii++){
			needScoreNumRects[ii]=new Rect(0.31f*sw+ii*0.015f*sw , 0.58f*sh, 0.015f*sw, 0.03f*sh);
		}
		
		bombPlneNum1Rect=new Rect(0.59f*sw , 0.327f*sh, 0.015f*sw, 0.03f*sh);
		bombPlneNum2Rect=new Rect(0.605f*sw , 0.327f*sh, 0.015f*sw, 0.03f*sh);
		
		exchangeRect=new Rect(0.265f*sw , 0.64f*sh, 0.07f*sw, 0.05f*sh);
		
		// numsPic[j] holds the image for digit j, so every digit drawn must be in the range 0 to
		// 9.
		for(var j=0;j<10;j++)numsPic[j]=Resources.Load("textures/UI/N-"+j) as Texture;
	}
	
	public virtual void OnGUI(){
		GUI.depth=1;
		
		if(buyBg!=null){
			
			GUI.DrawTexture(new Rect(0,0,sw,sh),bgTexture);
			GUI.DrawTexture(new Rect(0.16f*sw , 0.145f*sh, 0.68f*sw, 0.73f*sh),buyBg);
			
			for(var i=0;i<6;i++)GUI.DrawTexture(positionScoreNumRects[i], numsPic[positionScoreNums[i]]);
			
			for(var ii=0;ii<6;ii++)GUI.DrawTexture(needScoreNumRects[ii], numsPic[needScoreNums[ii]]);
			
			// Re-read every frame; it matches the field because initTotalBombPlaneNum saves each
			// change.
			currentTotalBombPlane=PlayerPrefs.GetInt("currentTotalBombPlane");
			bombPlneNum1=currentTotalBombPlane / 10;
		
			// Tens and units digits, e.g. 37 gives 3 and 7.
			bombPlneNum2=currentTotalBombPlane %10;
			
			// A negative total is shown as 0 and 0, e.g. -5 gives 0 and -5, and the -5 is clamped
			// to 0.
			bombPlneNum1=bombPlneNum1>=0?bombPlneNum1:0;
			bombPlneNum2=bombPlneNum2>=0?bombPlneNum2:0;
			
			GUI.DrawTexture(bombPlneNum1Rect , numsPic[bombPlneNum1]);
			GUI.DrawTexture(bombPlneNum2Rect , numsPic[bombPlneNum2]);
			
		}
		
		if(GUI.Button(exchangeRect , "",exchangeStyles[exchangeStyleTurn])){
			// Style 1 is the disabled look, so clicking the button while it is shown changes
			// nothing.
			if(exchangeStyleTurn==0){
				
				
				// The counter rises before caculateNeedScoreNums, so the price shown is for the
				// next exchange, and the score is lowered first, so the enable check uses the new
				// balance.
				exchangeCounter++;
				
				currentTotalBombPlane++;
				
				
				
				initTotalBombPlaneNum();
				
				currentPositionScore-=needScore;
				
				caculateNeedScoreNums();
				// Refreshes the score digits and saves the reduced score.
				initPositionNums();
			}
		}
		
		
		
		if(GUI.Button(new Rect(0.633f*sw, 0.77f*sh, 0.1f*sw, 0.07f*sh),"",backStyle)){
			parentMenu.active=true;
			SelectLevelJs=parentMenu.GetComponent("SelectLevel") as SelectLevel;
			
			this.gameObject.active=false;
		}
		
	}
	
	public virtual void initTotalBombPlaneNum(){
		bombPlneNum1=currentTotalBombPlane / 10;
		
		bombPlneNum2=currentTotalBombPlane %10;
		
		bombPlneNum1=bombPlneNum1>=0?bombPlneNum1:0;
		bombPlneNum2=bombPlneNum2>=0?bombPlneNum2:0;
		
		PlayerPrefs.SetInt("currentTotalBombPlane" , currentTotalBombPlane);
		PlayerPrefs.Save();
	}
	
	public virtual void initPositionNums(){
		positionScoreNums[0]=currentPositionScore / 100000;
		positionScoreNums[1]=currentPositionScore / 10000 %10;
		
		positionScoreNums[2]=currentPositionScore / 1000 %10;
		positionScoreNums[3]=currentPositionScore / 100 %10;
		
		positionScoreNums[4]=currentPositionScore / 10 %10;
		positionScoreNums[5]=currentPositionScore %10;
		
		PlayerPrefs.SetInt("positionScore" , currentPositionScore);
		PlayerPrefs.Save();
	}
	
	public virtual void caculateNeedScoreNums(){
		// The price grows with the square of the exchanges made: counter 0 costs 200, 1 costs 800,
		// 2 costs 1800.
		needScore =(exchangeCounter+1)*(exchangeCounter+1)*200;
		// For example, 1800 splits into 0,0,1,8,0,0.
		needScoreNums[0]=needScore / 100000;
		needScoreNums[1]=needScore / 10000 %10;
		
		needScoreNums[2]=needScore / 1000 %10;
		needScoreNums[3]=needScore / 100 %10;
		
		needScoreNums[4]=needScore / 10 %10;
		needScoreNums[5]=needScore %10;
		
		PlayerPrefs.SetInt("exchangeCounter" , exchangeCounter);
		PlayerPrefs.Save();
		
		// Chooses the button style from the current balance, e.g. a score of 500 against a price
		// of 800 gives style 1.
		if(currentPositionScore>=needScore)
			exchangeStyleTurn=0;
		else 
			exchangeStyleTurn=1;
	}
}

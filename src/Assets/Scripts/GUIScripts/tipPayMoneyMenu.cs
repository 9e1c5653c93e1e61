/*
 * Shows a not-enough-money prompt over a full-screen background, with two image buttons. Awake
 * loads the textures and button styles from Resources. Start caches the screen size and calls
 * Game.closeTiShi. OnGUI then draws everything each frame.
 */
using UnityEngine;

public class tipPayMoneyMenu : MonoBehaviour
{
	private float sw,sh;
	public GUITexture selectLevel;
	
	private Texture bgPic;
	private Texture tipMoneyNotEnoughPic;
	
	private GUIStyle continueAccumulateStyle = new GUIStyle();
	private GUIStyle chargeMoneyStyle = new GUIStyle();
	
	public void Awake()
	{
		Debug.Log("esdfasdf");
		initTexturesResources();
	}
	
	public void Start()
	{
		sw = Screen.width;
		sh = Screen.height;
		
		Game.closeTiShi(); //提示取消
	}
	
	public void OnGUI ()
	{		
		//背景
		GUI.DrawTexture(new Rect(0,0,sw,sh),bgPic);
		
		//提示内容
		GUI.DrawTexture(new Rect(sw*0.06666667f,0,sw*0.8f,sh*0.7176471f),tipMoneyNotEnoughPic);
		
		//继续积累
		if(GUI.Button(new Rect(sw*0.16666667f,sh*0.7411765f,sw*0.24666667f,sh*0.22352941f),string.Empty,continueAccumulateStyle))
		{
			// Goes back to level select by reactivating selectLevel's object and deactivating this
			// one, which ends this OnGUI.
			selectLevel.gameObject.active = true;
			gameObject.active = false;
		}
		
		//充值
		if(GUI.Button(new Rect(sw*0.54f,sh*0.7411765f,sw*0.24666667f,sh*0.22352941f),string.Empty,chargeMoneyStyle))
		{
		}
		
	}
	
	public void initTexturesResources()
	{
		bgPic = Resources.Load("textures/UI/支付界面1 背景") as Texture;
		tipMoneyNotEnoughPic = Resources.Load("textures/UI/提示充值") as Texture;
		
		// The pressed and hover states share one image, so the button looks the same whether
		// hovered or held.
		continueAccumulateStyle.normal.background = Resources.Load("textures/UI/积累金币") as Texture2D;
		continueAccumulateStyle.active.background = Resources.Load("textures/UI/积累金币 变小") as Texture2D;	
		continueAccumulateStyle.hover.background = Resources.Load("textures/UI/积累金币 变小") as Texture2D;
		
		chargeMoneyStyle.normal.background = Resources.Load("textures/UI/充值") as Texture2D;
		chargeMoneyStyle.active.background = Resources.Load("textures/UI/充值 变小") as Texture2D;	
		chargeMoneyStyle.hover.background = Resources.Load("textures/UI/充值 变小") as Texture2D;
	}
}

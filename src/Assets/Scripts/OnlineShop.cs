/*
 * Draws three shop buttons and starts a different Android pay activity for each one pressed.
 * Before each call it sets exactly one of the static UIButton flags. Message reads those flags
 * later to decide how many bomb planes to credit when the pay result arrives.
 */
using UnityEngine;

public class OnlineShop : MonoBehaviour {
	/// <summary>
	/// Message compares each incoming pay result against this exact value.
	/// </summary>
	public static string isPayOK="isPayTure";
	float sw;
	float sh;
	public GUIStyle buyStyle;
	public Resources shopload;

	Rect buyRect1;
	Rect buyRect2;
	Rect buyRect3;
	public Texture bgTexture;
	public GameObject parentMenu;
	public static bool UIButton1;
	public static bool UIButton2;
	public static bool UIButton3;
	// Use this for initialization
	void Start () {
		sw=Screen.width;
		sh=Screen.height;
		buyStyle.normal.background=(Texture2D)Resources.Load("textures/UI/商店界面-购买-亮");
		buyStyle.hover.background=(Texture2D)Resources.Load("textures/UI/商店界面-购买-暗");
		buyStyle.active.background=(Texture2D)Resources.Load("textures/UI/商店界面-购买-暗");
		bgTexture=(Texture2D)Resources.Load("textures/UI/帮助3");
		// Rects are fractions of the screen size read once in Start, so on 1920x1080 button 1 sits
		// at 844.8, 691.2 with size 134.4 by 54.
		buyRect1=new Rect(0.44f*sw,0.64f*sh,0.07f*sw,0.05f*sh);
		buyRect2=new Rect(0.56f*sw,0.64f*sh,0.07f*sw,0.05f*sh);
		buyRect3=new Rect(0.675f*sw,0.64f*sh,0.07f*sw,0.05f*sh);
	}
	
	void OnGUI()
	{
		GUI.depth=0;
		if(GUI.Button(buyRect1,string.Empty,buyStyle))
		{
			// The other two flags are cleared because Message tests all three independently, and a
			// leftover true flag would credit a second pack.
			UIButton1=true;
			UIButton2=false;
			UIButton3=false;
			AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("StartPayActivity");
		}
		if(GUI.Button(buyRect2,string.Empty,buyStyle))
		{
			UIButton2=true;
			UIButton1=false;
			UIButton3=false;
			AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("StartPayActivity1");
		}
		if(GUI.Button(buyRect3,string.Empty,buyStyle))
		{
			UIButton3=true;
			UIButton1=false;
			UIButton2=false;
			AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("StartPayActivity2");
		}
	}
}

/*
 * Shows a full-screen victory ending image whose button loads the scene named positon.
 */
using UnityEngine;

public class lv12winEndMenu : MonoBehaviour {
	public Texture winBgLv12;
	public GUIStyle okStyle;
	
	public virtual void  Start (){
		winBgLv12=Resources.Load("textures/UI/第十章胜利结局") as Texture;
		okStyle.normal.background=okStyle.hover.background=okStyle.active.background =Resources.Load("textures/UI/战斗胜利效-确认") as Texture2D;
	}
	
	public virtual void  OnGUI ()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), winBgLv12);
		
		
		// The button sits in the top-right corner and is 12% of the screen in each direction.
		if(GUI.Button(new Rect(0.85f*Screen.width, 0.02f*Screen.height, 0.12f*Screen.width,0.12f*Screen.height),"" ,okStyle))
		{
			Application.LoadLevel("positon");
		}
	}
}

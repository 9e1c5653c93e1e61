/*
 * Shows a full-screen failure ending image with a close button. The button reactivates the
 * level-selection object, deactivates this one and frees the image.
 */
using UnityEngine;

public class lv12failEndMenu : MonoBehaviour {
	public Texture failBgLv12;
	public GUIStyle xStyle;
	public GameObject selectLevelMenuObj;
	
	public virtual void  Start (){
		failBgLv12=Resources.Load("textures/UI/第十章失败结局") as Texture;
		xStyle.normal.background=xStyle.hover.background=xStyle.active.background =Resources.Load("textures/UI/x") as Texture2D;
	}
	
	public virtual void  OnGUI ()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), failBgLv12);

		if(GUI.Button(new Rect(0.85f*Screen.width, 0.02f*Screen.height, 0.12f*Screen.width,0.12f*Screen.height),"" ,xStyle))
		{
			// Deactivating this object stops its OnGUI, so the nulled texture is not drawn again.
			selectLevelMenuObj.active=true;
			this.gameObject.active=false;
			Resources.UnloadAsset(failBgLv12);
			failBgLv12=null;
			Resources.UnloadUnusedAssets();
			}
	}
}

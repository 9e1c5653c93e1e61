/*
 * A quit dialog with two side-by-side buttons: the first closes the application, and the second
 * hides the dialog object.
 */
using UnityEngine;
[System.Serializable]
public class Exit : MonoBehaviour {
	 public GUIStyle sureStyle;
	 public GUIStyle cnlStyle;
	 private Rect rect1;
	 private Rect rect2;
	
	public virtual void Start() {
		 // The sizes use integer division, so 1280*114/800 gives 182, not 182.4.
		 rect1 = new Rect(Screen.width / 2.9f,
			Screen.height / 1.8f, Screen.width * 114 / 800,
			Screen.height * 117 / 480);
		 rect2 = new Rect(Screen.width / 1.85f,
		   		Screen.height / 1.8f, Screen.width * 114 / 800,
		   		Screen.height * 117 / 480);
	}
	public virtual void OnGUI() {
		 if (GUI.Button(rect1, string.Empty, sureStyle)) 
			Application.Quit();
		if (GUI.Button(rect2, string.Empty, cnlStyle)) 
			gameObject.active = false;
	}
}

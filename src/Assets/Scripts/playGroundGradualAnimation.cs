/*
 * Cross-fades to "win2start", waits for the length of the default clip, then loads scene index 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class playGroundGradualAnimation : MonoBehaviour
{

	public void Start ()
	{
		StartCoroutine("playAnimation");

	}

	public IEnumerator playAnimation()
	{
		animation.CrossFade("win2start");
		yield return new WaitForSeconds(animation.clip.length);
		
		Application.LoadLevel(0);
	}
}

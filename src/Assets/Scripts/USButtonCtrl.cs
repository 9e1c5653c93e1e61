/*
 * moveOutLater, run as a coroutine, waits five seconds, then sets y to 0.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
	
public class USButtonCtrl : MonoBehaviour
{
	public void OnBecameVisible()
	{
	}
	
	public IEnumerator moveOutLater()
	{
		yield return new WaitForSeconds(5);
		
		transform.position = new Vector3(transform.position.x,0,transform.position.z);
	}
}

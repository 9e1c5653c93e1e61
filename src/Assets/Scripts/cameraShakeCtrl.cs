/*
 * explodeCameraEffect shakes the camera for six frames. It must be started as a coroutine after
 * Start has cached the transform.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class cameraShakeCtrl : MonoBehaviour
{
	Transform  myTansform;

	public void Start() {
		myTansform = transform;	
	}
	
	public IEnumerator explodeCameraEffect () {
		
		Vector3 origFeedbackPos = myTansform.position;
		
		for(int zd = 0;zd<6;zd++)
		{
			// Each jitter starts from the already-moved position, so offsets add up until the
			// saved position is restored.
			myTansform.position = new Vector3(UnityEngine.Random.Range(myTansform.position.x-0.03f, myTansform.position.x+0.03f),UnityEngine.Random.Range(myTansform.position.y-0.02f, myTansform.position.y+0.02f),UnityEngine.Random.Range(myTansform.position.z-0.03f, myTansform.position.z+0.03f)
			);
			yield return null;
		}
		
		myTansform.position = origFeedbackPos;
	}	
}

/*
 * Flickers an explosion's scale and rotation briefly, then destroys its object.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class explodeCtrl : MonoBehaviour
{
	private Transform myTransform;
	public void Start()
	{
		myTransform = transform;
		StartCoroutine(initExplodeEfect());
	}
	
	public IEnumerator initExplodeEfect(){
		
		// Only zd 9, 6 and 3 pass, so the effect lasts three frames. Range(0, 360) is the int
		// overload, giving whole degrees 0 to 359.
		for(int zd = 10; zd>0; zd--){
			if(zd % 3 == 0){
				myTransform.localScale = new Vector3(UnityEngine.Random.Range(0.5f, 1.0f),UnityEngine.Random.Range(0.5f, 1.0f),UnityEngine.Random.Range(0.5f, 1.0f));
				myTransform.Rotate(new Vector3(0,0,UnityEngine.Random.Range(0, 360)));
				yield return null;
			}
		}
		Destroy(myTransform.gameObject);
	}
}

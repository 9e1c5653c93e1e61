/*
 * Destroys its object 0.3 seconds after Start, so the hit effect is brief.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class beHitedParticleCtrl : MonoBehaviour
{
	public void Start()
	{
		StartCoroutine(destroySelf());
	}
	
	public IEnumerator destroySelf()
	{
		yield return new WaitForSeconds(0.3f);
		
		Destroy(this.gameObject);
	}
}

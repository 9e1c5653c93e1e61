/*
 * Debris with a random size of 0.1–0.2 and a random yaw that plays its default animation once,
 * then destroys itself after that clip's length.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class trash : MonoBehaviour {
	
	public void Start ()
	{
		float 	ranIndex = Random.Range (0.1f, 0.2f);
		transform.localScale = new Vector3 (ranIndex, 0.1f, ranIndex);
		
		transform.rotation = Quaternion.Euler (0, Random.Range (0, 360f), 0);
		
		
		StartCoroutine ("playAnimation");
	}
	
	public IEnumerator playAnimation ()
	{
		animation.Play ();
		yield return new WaitForSeconds (animation.clip.length);
		
		Destroy (gameObject);
	}
	
}

/*
 * A hit flash that gets a random flat scale (0.05–0.1 in x and z, 0 in y), stays visible for a
 * single frame, and destroys itself on the next one.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tankHitedEffect : MonoBehaviour
{
    private GameObject explodedEffect;

    private Transform myTransform;
   
    public void Start()
    {
        explodedEffect = (GameObject)Resources.Load("Prefabs/explodePlan");
        myTransform = transform;
		
		StartCoroutine("playExplodePic");

    }

    public IEnumerator playExplodePic()
    {
            myTransform.localScale = new Vector3(Random.Range(0.05f, 0.1f), 0.0f, Random.Range(0.05f, 0.1f));
            yield return null;
        	Destroy(myTransform.gameObject);
    }

}

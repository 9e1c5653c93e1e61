/*
 * Swaps the renderer's main texture between two repair images every half second.
 */
using System.Collections;
using UnityEngine;

//修理材质的动画
public class ShuilongFix : MonoBehaviour
{
	public Texture[] fixPics = new Texture[2];

	private float timeCounter = 0.0f;
	private int picSign = 0;

	public void Start () {
		fixPics[0] = Resources.Load("textures/other/修理1") as Texture;
		fixPics[1] = Resources.Load("textures/other/修理2") as Texture;
		
		StartCoroutine(fix());
	}

	public IEnumerator fix(){
		// while(this) turns false once the component is destroyed, which ends the loop.
		while(this){
			timeCounter += Time.deltaTime;
			if(timeCounter > 0.5f){
				if(picSign == 0) picSign = 1;
				else picSign = 0;
				gameObject.renderer.material.mainTexture  = fixPics[picSign];
				timeCounter = 0.0f;
			}
			yield return null;
		}
	}
}

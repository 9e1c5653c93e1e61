/*
 * Destroys its object three seconds after Start, through the hideAfter3Seconds coroutine.
 */
using System.Collections;
using UnityEngine;

//在3秒后销毁
public class drawHitRangeContrl : MonoBehaviour
{
	public float HitRange; //距敌人多少距离时 结算击中
	public GameObject rangePlaneObj;

	public void Start () {	
		StartCoroutine(hideAfter3Seconds());
	}

	public IEnumerator hideAfter3Seconds(){
		yield return new WaitForSeconds(3);
		Destroy(gameObject);
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
}

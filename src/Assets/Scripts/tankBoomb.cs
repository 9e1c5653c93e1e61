/*
 * Plays an explosion by showing the 18 textures of boombPic one per frame, then destroys itself.
 * Its duration therefore depends on the frame rate: about 0.3 s at 60 fps.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tankBoomb : MonoBehaviour
{
	private Transform myTransform;
	public Texture[] boombPic = new Texture[18];
	
	public void Start ()
	{
		myTransform = transform;
		StartCoroutine("playBoomb");
	}
	
	public IEnumerator playBoomb()
	{
		//播放画面
		//每隔多长时间播放图片
		var i = 0;
		while(i < 18)
		{
			//获取每张图片播放
			myTransform.renderer.material.mainTexture = boombPic[i];
			yield return null;
			
			++i;
		}
		
		//播放完之后销毁图片对象
		Destroy(myTransform.gameObject);

    }
	
}

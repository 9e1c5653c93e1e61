using System;
using UnityEngine;

public class MuzzleFlashAnimate : MonoBehaviour
{
	public void Update()
	{
		// Scale randomly between 0.5 and 1.5
		// 随机缩放 0.5-1.5之间
		transform.localScale = Vector3.one * UnityEngine.Random.Range(0.5f, 1.5f);
		
		// Rotate randomly around the Z axis
		// 随机旋转 z轴
		var x = UnityEngine.Random.Range(0f, 90f);
		// Euler angles are copied, z replaced, and written back, so x and y keep their values.
		Vector3 angles = transform.localEulerAngles;
		angles.z = x;
		transform.localEulerAngles = angles;
	}
}

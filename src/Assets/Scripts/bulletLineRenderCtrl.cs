/*
 * Draws a beam from the active muzzle of a child Tower_double_fire_point to its target while that
 * component reports fired. The beam is either a straight two-point line or a 20-point jagged line
 * rebuilt with fresh random offsets every frame. The line is hidden whenever there is no target or
 * no shot in progress.
 */
using UnityEngine;

[System.Serializable]
public class bulletLineRenderCtrl : MonoBehaviour
{
	
		
		GameObject 							thisObj;
		LineRenderer 						lr;
		Transform 							tr;
		Tower_double_fire_point 			tower_double_fire_point;
		float 								renderTimer;
		Vector3 							targetPosition;
		float 								shootRate;
		public float 			randomOffset;
		
		public bool isLaserOrThunder;
		
		

public void Start()
{
	thisObj = gameObject;
	lr = thisObj.GetComponent (typeof(LineRenderer)) as LineRenderer;
	tr = transform;
	tower_double_fire_point = thisObj.GetComponentInChildren (typeof(Tower_double_fire_point)) as Tower_double_fire_point;
	
	// The vertex count fixed here must match the points set in Update: 2 for the straight line, 20
	// for the jagged one.
	if(isLaserOrThunder)		lr.SetVertexCount (2);
	else						lr.SetVertexCount (20);
}

	public void Update ()
	{
		if (tower_double_fire_point.target) 
		{
			targetPosition = tower_double_fire_point.target.position;
			shootRate = tower_double_fire_point.shootTimeSeconds;
			if (tower_double_fire_point.fired) 					//开火
			{
				lr.enabled = true;
				
				if(isLaserOrThunder)							//激光
				{
					lr.SetPosition (0, targetPosition);
					lr.SetPosition (1, tower_double_fire_point.fps [tower_double_fire_point.firePoint].position);
				}
				else 											//闪电
				{
					// Regenerated every frame, so the jagged line flickers while it is shown.
					Vector3[] 	tempPoints = getRenderPoints (tower_double_fire_point.fps [tower_double_fire_point.firePoint].position, 						//点目标和开火点 获取一线随机点组
									               targetPosition); 
					for (int i=0; i<20; i++) 									//在显示闪电数量里 把点组设变顶点
					lr.SetPosition (i, tempPoints[i]);
				}
			}
			else 												//停火
				lr.enabled = false;
		} 
		else 
			lr.enabled = false;
	}



	public Vector3[] getRenderPoints (Vector3 point1, Vector3 point2)
	{
		Vector3[] 	retValue = new Vector3[20];
		
		//生成一排数量等同小数点数的点						此方法终极目的：生成一线随机点
		for (int i=0; i<20; i++)                           
		{
			// Points run from the target (i = 0) toward the muzzle in 5% steps, so index 19 sits
			// at 95% of the way; over 10 units the spacing is 0.5.
			retValue [i] = point2 + (point1 - point2) * i * 0.05f;                  //控制闪电可显示的百分比长度 = 2.排高闪电大小  1.控制闪电粗细
			// x and z are jittered by up to randomOffset either way, and y is lifted by 0.1.
			retValue [i] = new Vector3 (Random.Range (retValue [i].x - randomOffset, 
			retValue [i].x + randomOffset), retValue [i].y + 0.1f, Random.Range (retValue [i].z - randomOffset, retValue [i].z + randomOffset));
		}
		
		return retValue;
	}



	
}

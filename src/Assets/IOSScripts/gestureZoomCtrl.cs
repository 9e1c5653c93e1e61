/*
 * Moves a camera-like object from touch input. One finger pans it in x and z, and a two-finger
 * pinch starts a coroutine that steps it down or up in y between two fixed heights. Update
 * compares the finger spacing with the spacing remembered from the previous frame, using
 * isEnlarge. It then pulls x and z back inside bounds when the object is low, or toward the origin
 * when it is high. The zoom flags act as a toggle: a running coroutine blocks both directions, and
 * on finishing it reopens only the opposite one, so the object alternates between the low and high
 * heights.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gestureZoomCtrl : MonoBehaviour
{

	private float			moveUnit;			//每次滑动移动的距离
	private Touch			touchOld;
	private Vector3			mouseOld;
	private Vector2 		oldPosition1;		//用来记录上一次两指的位置
	private Vector2 		oldPosition2;
	private Touch 			touchNew;				//记录新的触摸状态
	private Vector3 		mPos;					//鼠标当前位置
	private float			sw,sh ;					//屏幕宽高
	private Transform		myTransform;
	private Touch 			touchTest;
	
	private bool isCanMove, isCanZoomIn, isCanZoomOut ;		//是否可以移动
	
	private float moveSpeed;
		
	private int 			zoomInJudgeNum,zoomOutJudgeNum;        //判断zoomIn和zoomOut执行的次数	
	private float 			zoomTimeLimit;                        //限制zoomIn和zoomOut移动速度
	
	private float			leftOffset, topOffset;				//边界设定
	
	private float			yMaxValue, yMinValue;   	//岛屿上下边界距离


	public void Start ()
	{
		myTransform = transform;
		
		moveUnit = 0.2f;
		isCanMove = false;
		isCanZoomIn = false;
		isCanZoomOut = true;
		zoomTimeLimit = 0;
		// Pan sensitivity per pixel of finger movement. Each finished zoom replaces it with height
		// × 0.0125; for example, a height of 6.9 gives 0.08625, so panning is faster when the
		// object is high.
		moveSpeed = 0.018f;
		// Pan bounds that apply only near the low height: x is held in [-3, 3] and z in [-1.5,
		// 1.5].
		leftOffset = -3;
		topOffset = 1.5f;
		
		yMaxValue = 6.9f;
		yMinValue = 4.2f;
	}


public void Update ()
{
		Vector3 pos;
		
		if (Input.touchCount == 1)																						//移动
		{
			touchTest = Input.GetTouch(0);
			
			pos = myTransform.position;
			// Subtracting the finger delta moves the object opposite to the drag; for example, a
			// 10-pixel drag to the right at speed 0.018 shifts x by -0.18.
			pos.x = myTransform.position.x - touchTest.deltaPosition.x * moveSpeed;
			myTransform.position = pos;
			pos = myTransform.position;
			pos.z = myTransform.position.z - touchTest.deltaPosition.y * moveSpeed;  //推拽时移动的方程式
			myTransform.position = pos;
		}
		
		
		// When a finger has just touched down, only the starting positions are recorded, so the
		// first pinch frame compares against a fresh baseline rather than stale positions.
		if (Input.touchCount > 1 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began))	//新的两指触摸：记下起始位置
		{
			oldPosition1 = Input.GetTouch (0).position;
			oldPosition2 = Input.GetTouch (1).position;
		}
		else if (Input.touchCount > 1) if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)  //缩放
		{
			//当前两点触摸坐标
			Vector2 tempPosition1 = Input.GetTouch (0).position;
			Vector2 tempPosition2 = Input.GetTouch (1).position;
			//判断方向  位置
			if(isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2))  //放大
			{
			    // StartCoroutine runs the coroutine up to its first yield at once, and that clears
			    // both flags, so a pinch held over many frames cannot start a second zoom while
			    // one is running.
			    if(isCanZoomIn) StartCoroutine(zoomIn());
			}
			else                      //缩小
			{ 
				if(isCanZoomOut) StartCoroutine(zoomOut());
			}
			
			// Storing this frame's positions means the zoom direction is decided again on every
			// frame, from the change since the previous one.
			oldPosition1 = tempPosition1;
			oldPosition2 = tempPosition2;
		}
		
		
		// Below 4.6, one axis at a time is eased back into bounds at 0.1 per frame; the else-if
		// chain corrects x before z.
		if (myTransform.position.y < yMinValue + 0.4f) 
		{	
			if(myTransform.position.x < leftOffset)
			{
				pos = myTransform.position;
				pos.x = Mathf.MoveTowards(myTransform.position.x, leftOffset, 0.1f); 
				myTransform.position = pos;
			}
			else if(myTransform.position.x > -leftOffset)
			{
				pos = myTransform.position;
				pos.x = Mathf.MoveTowards(myTransform.position.x, -leftOffset, 0.1f); 
				myTransform.position = pos;
			}
			else if(myTransform.position.z > topOffset)
			{
				pos = myTransform.position;
				pos.z = Mathf.MoveTowards(myTransform.position.z, topOffset, 0.1f); 
				myTransform.position = pos;
			}
			else if(myTransform.position.z < -topOffset)
			{
				pos = myTransform.position;
				pos.z = Mathf.MoveTowards(myTransform.position.z, -topOffset, 0.1f); 
				myTransform.position = pos;
			}
		}	
		else if(myTransform.position.y > yMaxValue - 0.2f)
		{
			// Above 6.7, x and z both drift to 0 by 0.5 per frame, centring the view when it is
			// high.
			pos = myTransform.position;
			pos.x = Mathf.MoveTowards(myTransform.position.x, 0, 0.5f);
			myTransform.position = pos;
			pos = myTransform.position;
			pos.z = Mathf.MoveTowards(myTransform.position.z, 0, 0.5f);
			myTransform.position = pos;
		}
}
	
	
	
/// <summary>
/// Returns true only when the new spacing is strictly larger; for example, 100 to 120 gives true,
/// and 100 to 100 gives false, which counts as zooming out.
/// </summary>
public bool isEnlarge (Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
	{
		float 	leng1 = Mathf.Sqrt (
					(oP1.x - oP2.x) * (oP1.x - oP2.x) +
					(oP1.y - oP2.y) * (oP1.y - oP2.y));
		float 	leng2 = Mathf.Sqrt (
					(nP1.x - nP2.x) * (nP1.x - nP2.x) +
					(nP1.y - nP2.y) * (nP1.y - nP2.y));
 
		return leng1 < leng2 ? true : false;
	}
	
	
	
public IEnumerator zoomOut()
{
	float zoomUnit = 0.2f;
	
	// Clearing both flags before the first yield blocks Update from starting another zoom in
	// either direction.
	isCanZoomIn = isCanZoomOut = false;
	isCanMove = false;
			
	// Rises 0.2 per frame until y reaches 6.9, so the final height can overshoot by up to 0.2.
	while(myTransform.position.y < yMaxValue)
    {
    	Vector3 pos = myTransform.position;
    	pos.y = myTransform.position.y + zoomUnit;
    	myTransform.position = pos;
		yield return null;
    }
		
	moveSpeed = myTransform.position.y * 0.0125f;
	
	isCanMove = false;
	// Only zoom-in is reopened; zoom-out stays closed until zoomIn finishes.
	isCanZoomIn = true;
}

public IEnumerator zoomIn()
{
	float zoomUnit = 0.2f;
	
	isCanZoomIn = isCanZoomOut = false;							//方便使用时机 测试数
	
	
	// Descends 0.2 per frame until y is at or below 4.2.
	while(myTransform.position.y > yMinValue)
    {
    	Vector3 pos = myTransform.position;
    	pos.y = myTransform.position.y - zoomUnit;
    	myTransform.position = pos;
		yield return null;
    }
		
	moveSpeed = myTransform.position.y * 0.0125f;
	
	isCanMove = true;
	isCanZoomOut = true;		//方便使用时机 测试数
}
}

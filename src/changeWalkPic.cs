/*
 * Animates an enemy's sprite by choosing one of sixteen texture sequences from the root
 * EnemyScript's angle. It steps through that sequence at fps frames per second while the game is
 * not paused and the enemy is not dead. For robots it also sets the enemy's accel in step with the
 * frames, so its movement alternates between stopping and moving.
 */
using UnityEngine;
[System.Serializable]
public class changeWalkPic : MonoBehaviour {
	
	Transform myTransform;
	EnemyScript thisEnemyScript;
	float ESAngle;
	public Texture[] walkPic0;
	public Texture[] walkPic1;
	public Texture[] walkPic2;
	public Texture[] walkPic3;
	public Texture[] walkPic4;
	public Texture[] walkPic5;
	public Texture[] walkPic6;
	public Texture[] walkPic7;
	public Texture[] walkPic8;
	public Texture[] walkPic9;
	public Texture[] walkPic10;
	public Texture[] walkPic11;
	public Texture[] walkPic12;
	public Texture[] walkPic13;
	public Texture[] walkPic14;
	public Texture[] walkPic15;
	public bool  isRobot;//decide whether the role animate pics are 3 or 4 for a cyclen
	float stopFramTime;
	float prmaryFrameTime;
	float currentFrameTime;
	public float fps=6;
	float timeElasped;
	/// <summary>
	/// This frame index is shared by all sixteen sequences, so a change of heading continues from
	/// the current index instead of restarting at 0.
	/// </summary>
	int curFrames;
	public virtual  void  Start ()
	{
		myTransform = transform;
		thisEnemyScript = (EnemyScript)myTransform.root.GetComponent("EnemyScript");
		// Base duration of one frame. With fps 6 it is about 0.167 s.
		prmaryFrameTime = 1.0f / fps;
		currentFrameTime = 1.0f/fps;
		
	}
	
	public virtual void  Update ()
	{
		// Because no frame time builds up while paused, the animation resumes where it stopped.
		if(!Game.pause)changeTankPic();
	}
	
	public virtual  void  changeTankPic (){
		if(thisEnemyScript.dead == false)
		{
			ESAngle = thisEnemyScript.angle;
			// There are sixteen 22.5-degree sectors, with angle 0 mapping to walkPic4 and 270 to
			// walkPic0. For example, 50 falls in 33.75 to 56.25 and selects walkPic6.
			if((ESAngle>348.75)||(ESAngle<=11.25)){
				toChange(walkPic4);
			}
			else if((ESAngle>11.25)&&(ESAngle<=33.75)){
				toChange(walkPic5);
			}
			else if((ESAngle>33.75)&&(ESAngle<=56.25)){
				toChange(walkPic6);
			}
			else if((ESAngle>56.25)&&(ESAngle<=78.75)){
				toChange(walkPic7);
			}
			else if((ESAngle>78.75)&&(ESAngle<=101.25)){
				toChange(walkPic8);
			}
			else if((ESAngle>101.25)&&(ESAngle<=123.75)){
				toChange(walkPic9);
			}
			else if((ESAngle>123.75)&&(ESAngle<=146.25)){
				toChange(walkPic10);
			}
			else if((ESAngle>146.25)&&(ESAngle<=168.75)){
				toChange(walkPic11);
			}
			else if((ESAngle>168.75)&&(ESAngle<=191.25)){
				toChange(walkPic12);
			}
			else if((ESAngle>191.25)&&(ESAngle<=213.75)){
				toChange(walkPic13);
			}
			else if((ESAngle>213.75)&&(ESAngle<=236.25)){
				toChange(walkPic14);
			}
			else if((ESAngle>236.25)&&(ESAngle<=258.75)){
				toChange(walkPic15);
			}
			else if((ESAngle>258.75)&&(ESAngle<=281.25)){
				toChange(walkPic0);
			}
			else if((ESAngle>281.25)&&(ESAngle<=303.75)){
				toChange(walkPic1);
			}
			else if((ESAngle>303.75)&&(ESAngle<=326.25)){
				toChange(walkPic2);
			}
			else if((ESAngle>326.25)&&(ESAngle<=348.75)){
				toChange(walkPic3);
			}
		}
		
		
	}
	
	public virtual  void  toChange ( Texture[] pics){
		
		// Time builds up across frames until it reaches the current frame duration, and only then
		// does the picture advance.
		timeElasped +=  Time.deltaTime;
		if (timeElasped >= currentFrameTime){
			
			timeElasped = 0;
			curFrames ++;
			// The index wraps before indexing, so it stays within the length of whichever sequence
			// is current.
			if (curFrames>=pics.Length) curFrames = 0;
			if(curFrames ==4) thisEnemyScript.accel = 0; //once start running speed change
			transform.renderer.material.mainTexture = pics[curFrames];
			if(isRobot)
			{
				// Frames 0 and 2 hold three times longer with accel 0, and frames 1 and 3 run at
				// the base time with accel 1.8. At fps 6 that gives pauses of 0.5 s and moves of
				// about 0.167 s.
				if(  curFrames ==0)
				{ 
		                  thisEnemyScript.accel =0 ;  
		                  currentFrameTime = 3*prmaryFrameTime;
		               }
				if(curFrames ==1)
				{ 
			                  thisEnemyScript.accel=1.8f;  
			                  currentFrameTime = prmaryFrameTime;
			               }
				if ( curFrames ==2)
				{  
			                  thisEnemyScript.accel = 0 ; 
			                  currentFrameTime = 3*prmaryFrameTime;
			               }
				if ( curFrames ==3) 
				{ 
			                  thisEnemyScript.accel =1.8f ;
			                  currentFrameTime = prmaryFrameTime;
			               }
				
			
			}
		}
		
	}
}

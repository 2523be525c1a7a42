/*
 * Plays the startup logo animation. After a short delay it spawns one dot prefab every few frames
 * and sends each dot toward its slot in StartUPLogo.logoDotsPosition. It then ramps all dots down
 * and loads level 1 once none remain. A touch that ends during the spawn and hold phases skips
 * straight to level 1.
 */
using System;
using UnityEngine;

public class FireLogo : MonoBehaviour {
	
	private  const int DELAY_FRAME_COUNT = 30;
	private  const int LAST_FRAME_COUNT = 100;
	private  const int DOT_TIME_GAP_BY_FRAME = 5;

	public GameObject logoDotPrefab;

	private const float START_Y_POSITION = -7f;
	private const float START_X_POSITION = -3f;
	
	private  GameObject[] logoDots;
	
	/// <summary>
	/// Starts negative, so the first 31 frames only count up to 1.
	/// </summary>
	int frame_index=-DELAY_FRAME_COUNT;
	
	private bool rampDown=false;
	
	void  Start ()
	{
		logoDots = new GameObject[StartUPLogo.LOGO_DOTS_NUM];
	}
	
	void Update () {
	
		if (frame_index<=0)   // delay  
		{
			frame_index++;
			return;
		}
		
		
		
		// create logoDots
		if ( frame_index<=DOT_TIME_GAP_BY_FRAME*StartUPLogo.LOGO_DOTS_NUM && frame_index%DOT_TIME_GAP_BY_FRAME==0)    // DOT_TIME_GAP   创建下一个Dot
		{
			GameObject logoDot=(GameObject)Instantiate(logoDotPrefab);
			// Frame 5 makes dot 0, frame 10 makes dot 1, and so on, because the index is
			// frame_index / 5 - 1.
			logoDots[frame_index/DOT_TIME_GAP_BY_FRAME-1]=logoDot;
			DotMoveTo dotMoveTo=logoDot.GetComponent(typeof(DotMoveTo)) as DotMoveTo;
			dotMoveTo.SetTarget(StartUPLogo.logoDotsPosition[frame_index / DOT_TIME_GAP_BY_FRAME - 1, 0],
				StartUPLogo.logoDotsPosition[frame_index / DOT_TIME_GAP_BY_FRAME - 1, 1], 0f);
			logoDot.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			logoDot.transform.localPosition=new Vector3(UnityEngine.Random.Range(-START_X_POSITION,START_X_POSITION),START_Y_POSITION,0f);
		}
			
		
		//退出下一关
		if (frame_index>DOT_TIME_GAP_BY_FRAME*StartUPLogo.LOGO_DOTS_NUM+LAST_FRAME_COUNT && !rampDown)
		{
			for(int i=0;i<StartUPLogo.LOGO_DOTS_NUM;i++)
			{
				DotMoveTo dotMoveTo=logoDots[i].GetComponent(typeof(DotMoveTo)) as DotMoveTo;
				dotMoveTo.RampDown();
			}
			
			rampDown=true;
						
			
		}
		
		
		if (rampDown)
		{
			// Finds dots by the name Unity gives clones of a prefab named LogoDot; the level loads
			// as soon as this search returns null.
			GameObject logoDot=GameObject.Find("LogoDot(Clone)");
			
			if (logoDot==null)
			{
				Debug.Log("Load Level 1");
			
				Application.LoadLevel(1);
			}
			
			// Returning here freezes the frame count and skips the touch check during ramp-down.
			return;
		}
			
		
		
		
		frame_index++;
		
		// for touch screen skip to level 1
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				Application.LoadLevel(1);
			}
		}
	}
}

/*
 * Runs a ten-step tutorial overlay that points at on-screen targets and shows a text for each
 * step. ShowStep displays a step only when every lower step has been shown this session, the step
 * itself has not, and the saved completion flag is not 1. It then moves the overlay onto the
 * target, sets the text and marks the step. Steps 1 to 3 are shown only by direct ShowStep calls.
 * CheckNext walks steps 4 to 10 in order once those three are done, and saves completion when it
 * reaches the last one.
 */
using UnityEngine;


public  class TrainingManager : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key that holds 1 once the tutorial reaches its last step; it is read at Start
	/// and never cleared here.
	/// </summary>
	private const string  RECORD_NAME="TRAINING_FLAG";
	
	public  const int TRAINING_STEP_SWAP=1;
	public  const int TRAINING_STEP_VICTORY=2;
	public  const int TRAINING_STEP_STONE=3;
	public  const int TRAINING_STEP_CHUI=4;
	public  const int TRAINING_STEP_TIME=5;
	public  const int TRAINING_STEP_HINT=6;
	public  const int TRAINING_STEP_REFRESH=7;
	public  const int TRAINING_STEP_TIME_LIMIT=8;
	public  const int TRAINING_STEP_MONEY=9;
	public  const int TRAINING_STEP_GOODLUCK=10;
	
	
	private static  TrainingManager _instance;
	
	
	public UISprite bgSprite;
	public UILabel txtLabel;
	
	public GameObject mWindow;
	

	
	public  GameObject chuiTarget;
	public  GameObject timePLusTarget;
	public  GameObject hint5Target;
	public  GameObject refreshTarget;
	public GameObject timeTarget;
	public GameObject money8Target;
	public GameObject goodLuckTarget;
	
	
	public int totalSteps= 10;
	
	private int trainingFlag;
	
	
	/// <summary>
	/// Indexed by step number from 1 to totalSteps, with index 0 unused; session-only and cleared
	/// at every Start.
	/// </summary>
	private  bool[] stepFlag;
	
	public float posTweenTime=1.0f;
	public float alphaTweenTime=1.0f;
	
	
	
	public static TrainingManager GetInstance()
	{
		return _instance;
	}
	
	// Use this for initialization
	void Start ()
	{
		_instance=this;
		
		 trainingFlag=PlayerPrefs.GetInt(RECORD_NAME,0);
		stepFlag=new bool[totalSteps+1];
		
		
		
		ResetTrainingFlag();
		Hide();
	}
	
	
	void Update()
	{
		// mWindow takes the negated local offset of this object, raised by 40 above y 80; at (100,
		// 120) it goes to (-100, -80). Update stops while Hide keeps the object inactive.
		if(transform.localPosition.y > 80f)
		{
			mWindow.transform.localPosition = new Vector3(-transform.localPosition.x,-transform.localPosition.y + 40f,mWindow.transform.localPosition.z);
		}
		else
		{
			mWindow.transform.localPosition = new Vector3(-transform.localPosition.x,0,mWindow.transform.localPosition.z);
		}
	}
	
	
	public void  ResetTrainingFlag()
	{
		for (int i=0;i<=totalSteps;i++)
		{
			stepFlag[i]=false;
		}
	}
	
	
	
	// show a training step if previous step finished
	public void ShowStep(int step,Transform target)
	{
		if (step>totalSteps)
		{
			return;
		}

		if(step <= 0)
		{
			return;
		}
		
		// For example, ShowStep(5) returns here if step 3 has not been shown yet.
		for(int i = 1;i < step;i++)
		{
			if(!stepFlag[i])
			{
				return;
			}
		}
		
		
		// Each step is shown at most once per session.
		if (stepFlag[step])
		{
			return;
		}
		
		//  training complete
		if (trainingFlag==1)
		{
			return;
		}
		
		
		Debug.Log("Training  show step = "+step);
		
		Show();
		
		                        
		// The world z is fixed at -0.02, whatever the target's depth.
		transform.position=new Vector3(target.transform.position.x,target.transform.position.y,-.02f);	
		
		
		switch (step)
		{
			
			case TRAINING_STEP_SWAP:																// link the first two, jewel swap
				// The swap and stone steps also ask the game engine for a hint alongside the text.
				GameEngine.GetInstance().Hint();
				txtLabel.text="Swap jewels to match three.";
				break;
			
			
			case TRAINING_STEP_STONE:																// link the second,stone
				GameEngine.GetInstance().Hint();
				txtLabel.text="Of course you have to break all the stone blocks first!";
				break;
	
			

			case TRAINING_STEP_VICTORY:															// link the third, blue color
				txtLabel.text="Block become blue after match! Make all blocks blue to defeat level!";
				break;			
			

			
		
			case TRAINING_STEP_CHUI:															//power up  axe
				
				txtLabel.text="Power up: Axe. can help you destroy one block/jewel/stone. Cost 300 coins!";
				break;

			case TRAINING_STEP_TIME:															// time add
				txtLabel.text="Power up: Time. Add one minute time. Cost 120 coins!";
				break;
			
			case TRAINING_STEP_HINT:															// hint
				txtLabel.text="Power up: Hint. Give you a hint. Cost 50 coins!";
				break;

			case TRAINING_STEP_REFRESH:															// refresh
				txtLabel.text="Power up: Refresh. Refresh all jewels. Cost 300 coins!";
				break;

			case TRAINING_STEP_TIME_LIMIT:														// time LIMIT
				txtLabel.text="Time progress! 5 minute for each level! The left time will bonus coins when complete level!";
					break;

			case TRAINING_STEP_MONEY:															//  money    coins
				txtLabel.text="Coins you have!";
				break;
			

			case TRAINING_STEP_GOODLUCK:														// GOOD  LUCK
				txtLabel.text="Star your journey now! Good luck and Have FUn!!";
				break;

		}
		
		
		
		
		// A step is marked only once it is actually shown, so a step blocked by an early return
		// can be tried again later.
		stepFlag[step]=true;
	
	}
	
	private void alphaComplete()
	{
	}
	
	private void positionComplete()
	{
	}
	
	
	public void CheckNext()
	{
		// CheckNext does nothing until steps 1 to 3 have all been shown.
		if (!stepFlag[TRAINING_STEP_SWAP] || !stepFlag[TRAINING_STEP_STONE] || !stepFlag[TRAINING_STEP_VICTORY]) {
            return;
        }
        Debug.Log(" CheckNext enter ");

        if (!stepFlag[TRAINING_STEP_CHUI])
        {
            Debug.Log(" CheckNext show  TRAINING_STEP_CHUI ");
            ShowStep(TRAINING_STEP_CHUI, chuiTarget.transform);
            return;
        }

        if (!stepFlag[TRAINING_STEP_TIME])
        {
            Debug.Log(" CheckNext show  TRAINING_STEP_TIME ");
            ShowStep(TRAINING_STEP_TIME, timePLusTarget.transform);
            return;
        }

        if (!stepFlag[TRAINING_STEP_HINT])
        {
            Debug.Log(" CheckNext show  TRAINING_STEP_HINT ");
            ShowStep(TRAINING_STEP_HINT, hint5Target.transform);
            return;
        }

        if (!stepFlag[TRAINING_STEP_REFRESH])
        {
            Debug.Log(" CheckNext show  TRAINING_STEP_REFRESH ");
            ShowStep(TRAINING_STEP_REFRESH, refreshTarget.transform);
            return;
        }

        if (!stepFlag[TRAINING_STEP_TIME_LIMIT])
        {
            ShowStep(TRAINING_STEP_TIME_LIMIT, timeTarget.transform);
            return;
        }

        if (!stepFlag[TRAINING_STEP_MONEY])
        {
            ShowStep(TRAINING_STEP_MONEY, money8Target.transform);
            return;
        }

        if (!stepFlag[TRAINING_STEP_GOODLUCK])
        {
            // Completion is saved right after the final step shows, so ShowStep returns early in
            // every later session.
            ShowStep(TRAINING_STEP_GOODLUCK, money8Target.transform);
            trainingFlag = 1;
            PlayerPrefs.SetInt(RECORD_NAME, trainingFlag);
            PlayerPrefs.Save();
            return;
        }

        // Reached only when all of steps 1 to 10 are set.
        Hide();
	}
	
	public void Hide()
	{
		Debug.Log("TrainingManager   HIde()   enter");
		
		// Hides the overlay by shrinking it and moving it far off, setting alpha to 0 and
		// deactivating it. MarkAsChanged makes NGUI redraw the sprite with its new alpha.
		transform.localScale=new Vector3(0.0002f,0.0002f,-10);
		transform.localPosition=new Vector3(0,10000,-10);
		bgSprite.alpha=0;
		bgSprite.MarkAsChanged();
		
		gameObject.active=false;
	}
	
	public void Show()
	{
		
		// Show restores full scale at the local origin with 0.9 background alpha.
		transform.localScale=new Vector3(1f,1f,1f);
		transform.localPosition=new Vector3(0,0,-10);
		bgSprite.alpha=0.9f;
		bgSprite.MarkAsChanged();
		
		gameObject.active=true;
	}
}

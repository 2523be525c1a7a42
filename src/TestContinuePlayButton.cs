/*
 * Runs the same continue flow as ContinuePlayButton, but first overwrites the saved stage with the
 * inspector value targetStage. It should stay within 1..70 for GoStage. The charge applies unless
 * targetStage is 1.
 */
using UnityEngine;

public class TestContinuePlayButton : MonoBehaviour
{
	public int targetStage = 20;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnClick ()
	{	
		// Written before the corns check, so the stage stays changed even when the player cannot
		// pay.
		UserManager.GetInstance ().Stage = targetStage;
		
		
		if (UserManager.GetInstance ().Stage == 1) {
			//fresh game
			MapPanel.GetInstance ().GoStage (UserManager.GetInstance ().Stage);
			UIManager.GetInstance ().ShowView (6);
		} else {
			// Strictly less than: a balance equal to the cost is enough.
			if (UserManager.GetInstance ().Corns < UserManager.GetInstance ().CONTINUE_COST_CORNS) {
				MessageWindow.GetInstance ().ShowMessage (string.Empty, "Not enough gold coins, get more now?", MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM);
			} else {
				MusicManager.GetInstance ().PlaySE (MusicManager.SE_CLIP_USE_CORNS, 100, 2);

				UserManager.GetInstance ().UseCorns (UserManager.GetInstance ().CONTINUE_COST_CORNS);
				MapPanel.GetInstance ().GoStage (UserManager.GetInstance ().Stage);
				UIManager.GetInstance ().ShowView (6);
			}
		}
	}
}

/*
 * Resumes play at the saved stage. Stage 1 opens the map for free. Any other stage first costs
 * CONTINUE_COST_CORNS, or opens a buy-corns confirmation when the balance is too low.
 */
using UnityEngine;

public class ContinuePlayButton : MonoBehaviour
{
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
		if (UserManager.GetInstance ().Stage == 1) {
			//fresh game
			MapPanel.GetInstance ().GoStage (UserManager.GetInstance ().Stage);
			UIManager.GetInstance ().ShowView (6);
		} else {
			// The comparison is strictly less than, so a balance exactly equal to the cost is
			// enough to continue.
			if (UserManager.GetInstance ().Corns < UserManager.GetInstance ().CONTINUE_COST_CORNS) {
				MessageWindow.GetInstance ().ShowMessage (string.Empty, "Not enough gold coins, get more now?", MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM);
			} else {
				MusicManager.GetInstance ().PlaySE (MusicManager.SE_CLIP_USE_CORNS, 100, 2);

				// Corns are spent only in this branch, after the balance check, and before the map
				// and view change.
				UserManager.GetInstance ().UseCorns (UserManager.GetInstance ().CONTINUE_COST_CORNS);
				MapPanel.GetInstance ().GoStage (UserManager.GetInstance ().Stage);
				UIManager.GetInstance ().ShowView (6);
			}
		}
	}
}

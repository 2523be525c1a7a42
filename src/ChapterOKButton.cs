using UnityEngine;

/// <summary>
/// After a chapter screen, stage 60 or above finishes the run and resets to stage 1; otherwise the
/// map opens.
/// </summary>
public class ChapterOKButton : MonoBehaviour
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
		if (UserManager.GetInstance ().Stage >= 60) {
			StageManager.GetInstance ().First60StagesComplete ();
			UserManager.GetInstance ().Stage = 1;
			UIManager.GetInstance ().ShowView (1);
		} else {
			MapPanel.GetInstance ().GoStage (UserManager.GetInstance ().Stage);
			UIManager.GetInstance ().ShowView (6);
		}
	}
}

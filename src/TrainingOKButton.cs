using UnityEngine;

public class TrainingOKButton : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	void OnClick()
	{
		// Hide runs first; CheckNext then reactivates the overlay through Show if another step is
		// due.
		TrainingManager.GetInstance().Hide();
		TrainingManager.GetInstance().CheckNext();
	}
}

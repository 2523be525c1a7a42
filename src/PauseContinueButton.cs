using UnityEngine;

public class PauseContinueButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		// The panel slides away first, and the engine resumes only when the tween ends.
		GameView.GetInstance().GameResume();
	}
}

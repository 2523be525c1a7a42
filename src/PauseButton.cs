using UnityEngine;

public class PauseButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		Debug.Log ("PauseButton  enter");
		// All guards live in GameView.GamePause.
		GameView.GetInstance().GamePause();
	}
}

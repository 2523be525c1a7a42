using UnityEngine;

public class PausePanelClick : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		// Tapping the panel acts like the continue button.
		GameView.GetInstance().GameResume();
	}
}

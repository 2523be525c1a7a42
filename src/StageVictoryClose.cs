using UnityEngine;

public class StageVictoryClose : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		// Advances the stage before the panel shrinks.
		GameView.GetInstance().StageVictoryClose();
	}
}

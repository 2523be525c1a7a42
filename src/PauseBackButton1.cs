using UnityEngine;

public class PauseBackButton1 : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		// The engine is destroyed before leaving, then the menu music plays.
		GameEngine.GetInstance().GameDestroy();
		GameView.GetInstance().BackMainMenuEx();
		MusicManager.GetInstance().PlayBGM(MusicManager.BGM_CLIP_MAINMENU, 100);
	}
}

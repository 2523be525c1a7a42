using UnityEngine;

/// <summary>
/// Opens the pause window and pauses the engine, unless the game is ending.
/// </summary>
public class SystemButton : MonoBehaviour {
	void OnClick(){
		if(GameEngine.GetInstance().GamePendingEnd())return;

		PauseWindow.GetInstance().Show();
		GameEngine.GetInstance().GamePause();
	}
}

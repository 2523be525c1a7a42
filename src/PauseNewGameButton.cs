using UnityEngine;

/// <summary>
/// Restarts the level from the pause menu. Stage 1 restarts for free. Any other stage needs
/// CONTINUE_COST_CORNS; when the balance is short, the purchase message opens instead. Coins are
/// deducted after the restart.
/// </summary>
public class PauseNewGameButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		if(UserManager.GetInstance().Stage == 1){
			GameView.GetInstance().RestartLevel();
			return;
		}
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().CONTINUE_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage("", "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return;
		}
		GameView.GetInstance().RestartLevel();
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS, 100, 2);
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().CONTINUE_COST_CORNS);
	}
}

/*
 * Reinitializes the board for coins, only while the game timer runs. A balance equal to
 * REFRESH_COST_CORNS is enough; a short balance opens the purchase message. Coins are deducted
 * after GameReinit.
 */
using UnityEngine;

public class RefreshButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		if(!GameEngine.GetInstance().GameTimePlaying()){
			Debug.Log ("RefreshButton OnClick   but not playing");
			return;
		}
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().REFRESH_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage("", "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return;
		}
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_LIGHT, 100, 2);		
		GameEngine.GetInstance().GameReinit();
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().REFRESH_COST_CORNS);
	}
}

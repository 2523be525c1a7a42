/*
 * Adds 60 seconds for coins, only while the game timer runs. A balance equal to
 * TIMEPLUS_COST_CORNS is enough; a short balance opens the purchase message. Coins are deducted
 * after the time is added.
 */
using UnityEngine;

public class TimePlusButton : MonoBehaviour {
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
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().TIMEPLUS_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage("", "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return;
		}
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_CLOCK, 100, 3);
		GameEngine.GetInstance().AddTime(60f);
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().TIMEPLUS_COST_CORNS);
	}
}

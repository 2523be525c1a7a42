/*
 * Buys a hint with coins, only while the game timer runs. A balance equal to HINT_COST_CORNS is
 * enough. If the balance is short, it opens the in-game purchase message instead. Coins are
 * deducted after the hint is applied.
 */
using UnityEngine;

public class HintButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		if(!GameEngine.GetInstance().GameTimePlaying()){
			Debug.Log ("ChuiButton OnClick   but not playing");
			return;
		}
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().HINT_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage("", "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return;
		}
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MGIC_ORIG, 100, 3);
		GameEngine.GetInstance().Hint();
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().HINT_COST_CORNS);
	}
}

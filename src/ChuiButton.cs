using UnityEngine;

public class ChuiButton : MonoBehaviour {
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
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().CHUI_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage("", "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return;
		}
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MGIC_ORIG, 100, 3);
		// The coins are taken when the hammer strikes (GameCube / GameCubeBackground).
		GameEngine.GetInstance().ChuiMode = true;
	}
}

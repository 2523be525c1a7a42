/*
 * Singleton set in Start. DisplaySystemMenuPanel(true) switches UIManager to view 1, and false
 * does nothing.
 */
using UnityEngine;

public class GameWindow : MonoBehaviour {
	
	private static GameWindow _instance;
	
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	public static GameWindow GetInstance (){
		return _instance;
	}
	//----------------------------
	public void DisplaySystemMenuPanel(bool flag){
		if(flag){
			UIManager.GetInstance().ShowView(1);
		}else{
		}
	}
	//----------------------------
}

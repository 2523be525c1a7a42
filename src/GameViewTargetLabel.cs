/*
 * Shows GameView's Target value with a "Target" prefix, refreshed every frame.
 */
using UnityEngine;

public class GameViewTargetLabel : MonoBehaviour {
	private UILabel	_label;
	
	void Start () {
		_label = GetComponent(typeof(UILabel)) as UILabel;
	}
	
	void Update () {
		_label.text = "Target " + GameView.GetInstance().Target.ToString();
	}
}

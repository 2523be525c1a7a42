/*
 * Shows GameView's raw Stage value, without the +1 used by the next-stage label.
 */
using UnityEngine;

public class GameViewStageLabel : MonoBehaviour {
	private UILabel	_label;
	
	void Start () {
		_label = GetComponent(typeof(UILabel)) as UILabel;
	}
	
	void Update () {
		_label.text = "Stage " + GameView.GetInstance().Stage.ToString();
	}
}

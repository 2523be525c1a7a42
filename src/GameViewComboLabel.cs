/*
 * Shows the current combo count from ComboManager, refreshed every frame.
 */
using UnityEngine;

public class GameViewComboLabel : MonoBehaviour {
	private UILabel	_label;
	
	void Start () {
		_label = GetComponent(typeof(UILabel)) as UILabel;
	}
	
	void Update () {
		_label.text = "Combo " + ComboManager.GetInstance().GetCombo().ToString();
	}
}

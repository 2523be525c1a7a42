using UnityEngine;

public class HighScoreValueLabel : MonoBehaviour {
	private UILabel	_label;
	
	// Use this for initialization
	void Start () {
		_label = transform.GetComponent(typeof(UILabel)) as UILabel;
	}
	
	// Update is called once per frame
	void Update () {
		// The text comes from UserManager every frame.
		_label.text = UserManager.GetInstance().GetHighScore().ToString();
	}
}

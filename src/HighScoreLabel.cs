using UnityEngine;

public class HighScoreLabel : MonoBehaviour {
	private UILabel	_label;

	// Use this for initialization
	void Start () {
		_label = transform.GetComponent(typeof(UILabel)) as UILabel;
	}
	
	// Update is called once per frame
	void Update () {
		// Shows the stored user name next to the high-score value.
		_label.text = UserManager.GetInstance().GetUserName();
	}
}

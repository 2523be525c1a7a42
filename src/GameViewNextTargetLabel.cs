/*
 * Looks up its UILabel on start; Update leaves the text as it is.
 */
using UnityEngine;

public class GameViewNextTargetLabel : MonoBehaviour {
	private UILabel	_label;
	
	void Start () {
		_label = transform.GetComponent(typeof(UILabel)) as UILabel;
	}
	
	void Update () {

	}
}

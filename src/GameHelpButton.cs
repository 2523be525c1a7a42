/*
 * Button component whose click handler does nothing at all.
 */
using UnityEngine;

public class GameHelpButton : MonoBehaviour {

	private void OnClick()
	{
	}
}

/*
 * Closes the shared message window when this button is clicked.
 */
using UnityEngine;

public class MessageNOButton : MonoBehaviour
{
	private void OnClick()
	{
		
		Debug.Log ("MessageOKButton  enter");
		MessageWindow.GetInstance().Hide();
	}
}

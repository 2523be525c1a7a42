/*
 * Responds to a click by asking the UIManager singleton to show view 4.
 */
using UnityEngine;

public class AboutButton : MonoBehaviour
{
	static int _score = 1000;

	void OnClick ()
	{	
		UIManager.GetInstance ().ShowView (4);
	}
}

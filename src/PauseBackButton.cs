/*
 * Closes the pause window, shows the system menu panel again and destroys the running game through
 * GameEngine.
 */
using UnityEngine;

public class PauseBackButton : MonoBehaviour
{
	void OnClick ()
	{	
		PauseWindow.GetInstance ().Hide ();
		GameWindow.GetInstance ().DisplaySystemMenuPanel (true);
		
		GameEngine.GetInstance ().GameDestroy ();
	}
}

/*
 * Closes the pause window, restores the system menu panel and rebuilds the game, then shows view
 * 2.
 */
using UnityEngine;

public class PauseRestartButton : MonoBehaviour
{
	void OnClick ()
	{	
		PauseWindow.GetInstance ().Hide ();
		GameWindow.GetInstance ().DisplaySystemMenuPanel (true);
		
		// GameDestroy must come before GameStart so the new game does not run on top of the old
		// one.
		GameEngine.GetInstance ().GameDestroy ();
		GameEngine.GetInstance ().GameStart ();
		UIManager.GetInstance ().ShowView (2);
	}
}

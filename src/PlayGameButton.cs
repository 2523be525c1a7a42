/*
 * Starts a new game. A stage of 1 or less, including 0 or a negative value, is reset to 1 and
 * opens the map. Any further progress first asks for confirmation through MessageWindow.
 */
using UnityEngine;

public class PlayGameButton : MonoBehaviour
{
		void OnClick ()
		{	
				if (UserManager.GetInstance ().Stage <= 1) {
						UserManager.GetInstance ().Stage = 1;
						MapPanel.GetInstance ().GoStage (UserManager.GetInstance ().Stage);
						UIManager.GetInstance ().ShowView (6);
				} else {
						MessageWindow.GetInstance ().ShowMessage ("Are you sure?", "Your old game will be lost, go on?", MessageWindow.MESSAGE_WINDOW_NEW_GAME_CONFIRM);
				}
		}
}

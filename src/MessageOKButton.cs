/*
 * Closes the shared message window, then acts on the type it was opened with: starting a new game,
 * buying, reviewing or quitting.
 */
using System;
using UnityEngine;

public class MessageOKButton : MonoBehaviour
{
	void OnClick()
	{
		
		
		Debug.Log ("MessageOKButton  enter");
		MessageWindow.GetInstance().Hide();

		// Type keeps its value after Hide, which only destroys the window object; warnings and any
		// other types simply close.
		switch (MessageWindow.GetInstance().Type)
		{
 
			case MessageWindow.MESSAGE_WINDOW_NEW_GAME_CONFIRM:
				// A new game resets the stage to 1 before the map moves there.
				UserManager.GetInstance().Stage=1;
				MapPanel.GetInstance().GoStage(UserManager.GetInstance().Stage);
			
				UIManager.GetInstance().ShowView(6);
				break;

			case MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM:
				UIManager.GetInstance().ShowView(5);
				break;

			case MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME:
				MessageWindow.GetInstance().PurchaseGoldCorns();
				break;
			
			case MessageWindow.MESSAGE_WINDOW_CUSTOMER_REVIEW:
				Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=APP_STORE_ID");
				break;
				
			case MessageWindow.MESSAGE_WINDOW_QUIT_GAME:
				Application.Quit();
				break;
			
			
			
		}
	
	}
}

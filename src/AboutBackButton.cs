/*
 * Clicking this button switches the UI manager to view 1.
 */
using UnityEngine;

public class AboutBackButton : MonoBehaviour 
{
	void OnClick()
	{
	
		
		UIManager.GetInstance().ShowView(1);
	}
}

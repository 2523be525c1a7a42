/*
 * Keeps at most one popup alive under this object, built from one of two prefabs. Each Show call
 * first destroys any current popup, then creates a fresh one at a fixed local offset, fills its
 * labels and records a type code. MessageOKButton reads that code back through Type to decide what
 * confirming does. The code outlives Hide, which only destroys the window.
 */
using System;
using UnityEngine;

public class MessageWindow : MonoBehaviour
{
	/// <summary>
	/// Type codes from 1 to 7; they are compared against Type after a window closes.
	/// </summary>
	public const int MESSAGE_WINDOW_NEW_GAME_CONFIRM=1;
	public const int MESSAGE_WINDOW_BUY_CORNS_CONFIRM=2;
	public const int MESSAGE_WINDOW_WARNING=3;
	
	
	public const int MESSAGE_WINDOW_PRUCHASE_CORNS=4;
	public const int MESSAGE_WINDOW_PURCHASE_IN_GAME=5;
	
	public const int MESSAGE_WINDOW_CUSTOMER_REVIEW=6;
	
	public const int MESSAGE_WINDOW_QUIT_GAME=7;
	
	public GameObject messageWindowPrefab;
	public GameObject goldCornsPurchaseWindowPrefab;
	
	/// <summary>
	/// Null exactly when no window is shown, which is what IsMessageWindowOn reports.
	/// </summary>
	private GameObject _window=null;
	
	
	
	
	private static MessageWindow _instance;
	
	
	private int _type;
	
	// Use this for initialization
	void Start ()
	{
		
		_instance=this;
		
	}
	


	public static MessageWindow  GetInstance()
	{
		return _instance;
	}
	
	

	
	public bool IsMessageWindowOn()
	{
		
		if (_window!=null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void ShowWarning(string message)
	{
		Hide();
		
		_window=Instantiate(messageWindowPrefab) as GameObject;
		_window.transform.parent=transform;
		_window.transform.localScale=new Vector3(1f,1f,1f);
		_window.transform.localPosition=new Vector3(0,0,-5);
		
		UILabel titleLabel = (_window.transform.FindChild("Label").GetComponent(typeof(UILabel))) as UILabel;
		UILabel messageLabel = (_window.transform.FindChild("Message-Label").GetComponent(typeof(UILabel))) as UILabel;

		messageLabel.text=message;
		titleLabel.text=string.Empty; 

		
		UIImageButton okButton = (_window.transform.FindChild("OKButton").GetComponent(typeof(UIImageButton))) as UIImageButton;
		
		UIImageButton noButton = (_window.transform.FindChild("NOButton").GetComponent(typeof(UIImageButton))) as UIImageButton;
		
		// A warning has a single button: OK is shrunk to zero scale and NO is relabelled "OK", so
		// the one click only hides the window.
		okButton.transform.localScale=new Vector3(0f,0f,0f);
		
		UILabel noButtonLabel = noButton.transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
		noButtonLabel.text="OK";
		
		_type=MESSAGE_WINDOW_WARNING;

}
	
	
	/// <summary>
	/// Leaves both buttons as the prefab has them; the OK handler later branches on the type given
	/// here.
	/// </summary>
	public void ShowMessage( string title,  string message, int type)
	{
		
		
		Hide();
		
		_window=Instantiate(messageWindowPrefab) as GameObject;
		_window.transform.parent=transform;
		_window.transform.localScale=new Vector3(1f,1f,1f);
		_window.transform.localPosition=new Vector3(0,0,-5);
		
		UILabel titleLabel = (_window.transform.FindChild("Label").GetComponent(typeof(UILabel))) as UILabel;
		UILabel messageLabel = (_window.transform.FindChild("Message-Label").GetComponent(typeof(UILabel))) as UILabel;
		
		messageLabel.text=message;
		titleLabel.text=title;
		
		_type=type;

	}
	
	public void PurchaseGoldCorns()
	{
		Hide();
		
		_window=Instantiate(goldCornsPurchaseWindowPrefab) as GameObject;
		_window.transform.parent=transform;
		_window.transform.localScale=new Vector3(1f,1f,1f);
		_window.transform.localPosition=new Vector3(0,0,-5);
		
		// The purchase window gets type 4, which MessageOKButton has no case for.
		_type=MESSAGE_WINDOW_PRUCHASE_CORNS;

	}
	
	
	public void Hide()
	{
		
		if (_window!=null)
		{
			Destroy(_window);
			_window=null;
		}

	}

	
	
	public int Type
	{
		get
		{
			return _type;
		}
	}
	
	
}

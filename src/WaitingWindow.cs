/*
 * Shows one waiting popup with a message and remembers which event it waits for, so callers can
 * ask IsWaitingRequestProductInfo or IsWaitingBuy. Update removes the popup and clears the event
 * once more than the given timeout, in seconds, has passed since display.
 */
using System;
using UnityEngine;


public class WaitingWindow : MonoBehaviour
{
	public const  int WAITING_REQUEST_PRODUCT=1;
	public const  int WAITING_BUY_PRODUCT=2;
	
	public GameObject waitingWindowPrefab;
	
	
	private static WaitingWindow _instance;
	
	
	private GameObject  _window=null;
	
	/// <summary>
	/// A value of -1 means nothing is awaited.
	/// </summary>
	private int _waitEvent=-1;
	
	private int _timeout=0;
	
	private DateTime _startTime;
	
	void Start ()
	{
		_instance=this;
		_waitEvent=-1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		
		// With a timeout of 10, the popup goes on the first frame more than 10 seconds after
		// display; before any display there is no window to remove.
		if (DateTime.Now.Subtract(_startTime).TotalSeconds>_timeout)
		{
			if (_window)
			{
				Destroy(_window);
				_window=null;
				_waitEvent=-1;
			}
			
		}
		
	}
	
	public  static WaitingWindow GetInstance()
	{
		return _instance;
	}
	
	public void DisplayWaitingWindow( string message, int waitEvent, int timeout)
	{
		// Showing again replaces the old popup and restarts the timer.
		if (_window)
		{
			Destroy(_window);
		}
		
		_window=Instantiate(waitingWindowPrefab) as GameObject;
		
		UILabel label = (_window.transform.FindChild("WaitingLabel").GetComponent(typeof(UILabel))) as UILabel;
		
		
		label.text=message;
		
		_waitEvent=waitEvent;
		
		_timeout=timeout;
		
		_startTime=DateTime.Now;
		
		
		
	}
	
	public void HideWaitingWindow()
	{
		if (_window)
		{
			Destroy(_window);
			_window=null;
			
		}
		
	}
	
	public bool IsWaitingRequestProductInfo()
	{
		return (_waitEvent==WAITING_REQUEST_PRODUCT);
	}
	
	public bool IsWaitingBuy()
	{
		return (_waitEvent==WAITING_BUY_PRODUCT);
	}
	
	
	
}

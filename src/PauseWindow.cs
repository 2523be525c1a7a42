/*
 * Keeps at most one copy of pauseWindowPrefab alive. Show destroys any existing copy before
 * creating a new one. Hide destroys the copy and clears the reference, so Hide without a prior
 * Show does nothing.
 */
using UnityEngine;

public class PauseWindow : MonoBehaviour
{
	public GameObject pauseWindowPrefab;

	private GameObject _currentWindow;
	
	private static PauseWindow _instance;

	// Use this for initialization
	void Start ()
	{
		_instance = this;
	}

	public static PauseWindow GetInstance ()
	{
		return _instance;
	}
	
	public void Show ()
	{
		if (_currentWindow != null) {
			Destroy (_currentWindow);
			_currentWindow = null;
		}
		_currentWindow = Instantiate (pauseWindowPrefab) as GameObject;
	}
	
	public void Hide ()
	{
		if (_currentWindow != null) {
			Destroy (_currentWindow);
			_currentWindow = null;
		}
	}
}

/*
 * Fits the NGUI root and the UI camera to the screen once, at Start. The screen is matched by
 * exact width and height against seven presets. A rotated or unlisted resolution falls through to
 * SetAutoScreenParams. Every path sets manualHeight to Screen.height, then scales and offsets the
 * scene object named "GameEngine" from that height. UICameraSize exposes the chosen orthographic
 * size.
 */
using UnityEngine;

public class MyUIRoot : MonoBehaviour
{
	UIRoot _uiRoot;
	Camera _uiCamera;
	UIPanel _fixViewPanel;

	int yMagicOff;
	
	static MyUIRoot _instance;

	public int YMagicOff {
		get { return yMagicOff; }
	}

	/// <summary>
	/// Returns whichever instance's Start ran last, and null before any has run.
	/// </summary>
	public static MyUIRoot GetInstance ()
	{
		return _instance;
	}

	// Use this for initialization
	void Start ()
	{	
		_instance = this;

		_uiRoot = GetComponent (typeof(UIRoot)) as UIRoot;
		_uiCamera = _uiRoot.transform.FindChild ("Camera").GetComponent (typeof(Camera)) as Camera;

		SetAndroidScreenParams ();
	}

	
	/// <summary>
	/// Both width and height must match exactly; a 480 by 800 screen, for example, takes the
	/// fallback.
	/// </summary>
	void SetAndroidScreenParams ()
	{
		if (Screen.height == 800 && Screen.width == 480) {
			//Android hd 
			_uiRoot.manualHeight = 800;	
			// Each preset size equals max(640 / width, 960 / height): for 480 by 800, 640 / 480 ≈
			// 1.3333 beats 960 / 800 = 1.2.
			_uiCamera.orthographicSize = 1.3333f;
			// Requires an active object named GameEngine at Start; otherwise Find returns null and
			// the next line throws.
			GameObject go = GameObject.Find ("GameEngine");
			// With manualHeight 960, the scale is 2 / 960 ≈ 0.00208 and the position is (-0.667,
			// -1). This places GameEngine's local point (320, 480), the centre of a 640 by 960
			// area, at its parent's origin.
			go.transform.localScale = new Vector3 (2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight);
			go.transform.localPosition = new Vector3 (-640.0f / _uiRoot.manualHeight, -960f / _uiRoot.manualHeight, go.transform.localPosition.z);
		} else if (Screen.height == 854 && Screen.width == 480) {
			//Android hd+
			_uiRoot.manualHeight = 854;	
			_uiCamera.orthographicSize = 1.3333f;
			GameObject go = GameObject.Find ("GameEngine");
			go.transform.localScale = new Vector3 (2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight);
			go.transform.localPosition = new Vector3 (-640.0f / _uiRoot.manualHeight, -960f / _uiRoot.manualHeight, go.transform.localPosition.z);
		} else if (Screen.height == 1280 && Screen.width == 800) {
			//nexus 7
			_uiRoot.manualHeight = 1280;	
			// For 800 by 1280, 640 / 800 = 0.8 beats 960 / 1280 = 0.75.
			_uiCamera.orthographicSize = 0.8f;
			GameObject go = GameObject.Find ("GameEngine");
			go.transform.localScale = new Vector3 (2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight);
			go.transform.localPosition = new Vector3 (-640.0f / _uiRoot.manualHeight, -960f / _uiRoot.manualHeight, go.transform.localPosition.z);
		} else if (Screen.height == 1280 && Screen.width == 720) {
			//moto xoom
			_uiRoot.manualHeight = 1280;	
			// For 720 by 1280, 640 / 720 ≈ 0.88889 beats 960 / 1280 = 0.75.
			_uiCamera.orthographicSize = 0.88889f;
			GameObject go = GameObject.Find ("GameEngine");
			go.transform.localScale = new Vector3 (2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight);
			go.transform.localPosition = new Vector3 (-640.0f / _uiRoot.manualHeight, -960f / _uiRoot.manualHeight, go.transform.localPosition.z);
		} else if (Screen.height == 320 && Screen.width == 240) {
			//Android SD
			_uiRoot.manualHeight = 320;	
			// For 240 by 320, 960 / 320 = 3 beats 640 / 240 ≈ 2.667.
			_uiCamera.orthographicSize = 3f;
			GameObject go = GameObject.Find ("GameEngine");
			go.transform.localScale = new Vector3 (2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight);
			go.transform.localPosition = new Vector3 (-640.0f / _uiRoot.manualHeight, -960f / _uiRoot.manualHeight, go.transform.localPosition.z);
		} else if (Screen.height == 480 && Screen.width == 320) {
			//Android HD
			_uiRoot.manualHeight = 480;	
			_uiCamera.orthographicSize = 2f;
			GameObject go = GameObject.Find ("GameEngine");
			go.transform.localScale = new Vector3 (2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight);
			go.transform.localPosition = new Vector3 (-640.0f / _uiRoot.manualHeight, -960f / _uiRoot.manualHeight, go.transform.localPosition.z);
		} else if (Screen.height == 960 && Screen.width == 640) {
			//iPhone 4
			_uiRoot.manualHeight = 960;	
			// For 640 by 960 both ratios are exactly 1.
			_uiCamera.orthographicSize = 1f;
			GameObject go = GameObject.Find ("GameEngine");
			go.transform.localScale = new Vector3 (2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight);
			go.transform.localPosition = new Vector3 (-640.0f / _uiRoot.manualHeight, -960f / _uiRoot.manualHeight, go.transform.localPosition.z);
		} else {
			//auto force fit
			SetAutoScreenParams ();
		}
	}
	
	void SetAutoScreenParams ()
	{
		//auto force fit
		_uiRoot.manualHeight = Screen.height;	
		// Takes the larger ratio so the tighter axis decides. On a 1080 by 1920 screen, 640 / 1080
		// ≈ 0.593 beats 960 / 1920 = 0.5, giving a size of 0.593 set by the width.
		float match_x = 640.0f / Screen.width;
		float match_y = 960f / Screen.height;
		if (match_x > match_y) {
			_uiCamera.orthographicSize = match_x;
		} else {
			_uiCamera.orthographicSize = match_y;
		}
		
		GameObject go = GameObject.Find ("GameEngine");
		go.transform.localScale = new Vector3 (2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight, 2.0f / _uiRoot.manualHeight);
		go.transform.localPosition = new Vector3 (-640.0f / _uiRoot.manualHeight, -960f / _uiRoot.manualHeight, go.transform.localPosition.z);
	}
	
	
	/// <summary>
	/// Valid only after Start, since _uiCamera is null until then.
	/// </summary>
	public float UICameraSize ()
	{
		return _uiCamera.orthographicSize;
	}
	
	// Update is called once per frame
	void Update ()
	{	
	
	}
}

using UnityEngine;

/// <summary>
/// This script calculates an aspect-ratio-fit rectangle at the center of the screen using the source camera.
/// It then assigns it to the camera using the camera's "rect" variable, GUI elements scale to fit nicely.
/// This is a much more complex script, but it works with any aspect ratio, regardless of the original resolution.
/// Attach this script to your GUI camera.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	/// <summary>
	/// Cache the GUI camera for speed and find the source camera.
	/// </summary>

	void Start ()
	{
		
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the aspect ratio.
	/// </summary>


	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Viewport fractions come from the two corners' screen points, with y taken from the
			// bottom-right corner because screen y grows upward. For example, corners at x 100 and
			// 500 on an 800-wide screen give x 0.125 and width 0.5.
			Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height, (b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);
			// Orthographic size is scaled by the rect height so world units per pixel stay the
			// same as at full screen.
			float size = fullSize * rect.height;
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}

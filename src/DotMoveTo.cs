using UnityEngine;

/// <summary>
/// A logo dot: glides to its target, and once ramped down falls off the screen and destroys itself.
/// </summary>
public class DotMoveTo : MonoBehaviour
{
	/// <summary>
	/// Share of the remaining way covered per second; the dot eases into place.
	/// </summary>
	private const float MOVE_RATE = 5f;
	private const float RAMP_DOWN_SPEED = 10f;
	private const float RAMP_DOWN_END_Y = -7f;
	
	private Vector3 _target;
	private bool _rampDown = false;
	
	void Update ()
	{
		Vector3 pos = transform.localPosition;
		
		if (_rampDown) {
			transform.localPosition = new Vector3 (pos.x, pos.y - RAMP_DOWN_SPEED * Time.deltaTime, pos.z);
			if (transform.localPosition.y < RAMP_DOWN_END_Y) {
				Destroy (gameObject);
			}
			return;
		}
		
		float t = MOVE_RATE * Time.deltaTime;
		if (t > 1f) {
			t = 1f;
		}
		transform.localPosition = pos + (_target - pos) * t;
	}
	
	public void SetTarget (float x, float y, float z)
	{
		_target = new Vector3 (x, y, z);
	}
	
	public void RampDown ()
	{
		_rampDown = true;
	}
}

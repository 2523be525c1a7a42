/*
 * Bobs the object while sniffing is on. Sniff(true) starts a 0.2-second local move 5 units above
 * origPosition. MoveUpFinish and MoveDownFinish then chain each other through onComplete,
 * alternating between that raised point and origPosition. FadeInFinish and FadeOutFinish form a
 * similar chain that alternates the local scale between scaleMin and scaleMax, with no sniff
 * check.
 */
using UnityEngine;

public class WenHaoSniff : MonoBehaviour
{
	float tweenTime;
	UISprite _sprite;
	float rotateSpeed;
	/// <summary>
	/// Captured in Start, so the bob is relative to where the object sits then. Calling Sniff
	/// before Start would rise from the zero vector instead.
	/// </summary>
	Vector3 origPosition;
	bool sniff;

	/// <summary>
	/// Both sizes keep a 10:7 ratio (120:84 and 130:91), so the scale pulse does not distort the
	/// sprite.
	/// </summary>
	Vector3 scaleMin = new Vector3 (120, 84, 1);
	Vector3 scaleMax = new Vector3 (130, 91, 1);

	// Use this for initialization
	void Start ()
	{
		tweenTime = 0.2f;
		rotateSpeed = 100;
		_sprite = GetComponent (typeof(UISprite)) as UISprite;
		origPosition = transform.localPosition;
		sniff = false;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if (sniff) {
		}
	}
	
	void FadeInFinish ()
	{	
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", scaleMin, "time", tweenTime, "islocal", true, "onComplete", "FadeOutFinish", "onCompleteTarget", gameObject));
	}
	
	void FadeOutFinish ()
	{	
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", scaleMax, "time", tweenTime, "islocal", true, "onComplete", "FadeInFinish", "onCompleteTarget", gameObject));
	}
	
	void MoveUpFinish ()
	{
		// After sniffing turns off, the tween in flight still finishes and this returns early. The
		// object can therefore stop raised, not only at origPosition.
		if (!sniff) {
			return;
		}
		
		iTween.MoveTo (gameObject, iTween.Hash ("position", origPosition, "time", tweenTime, "islocal", true, "onComplete", "MoveDownFinish", "onCompleteTarget", gameObject));
	}
	
	void MoveDownFinish ()
	{	
		if (!sniff) {
			return;
		}
		
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (origPosition.x, origPosition.y + 5, origPosition.z), "time", tweenTime, "islocal", true, "onComplete", "MoveUpFinish", "onCompleteTarget", gameObject));
	}
	
	public void Sniff (bool f)
	{
		sniff = f;
		if (f) {
			// Starts the upward leg directly. Calling this twice can start a second overlapping
			// chain, since no running tween is stopped first.
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (origPosition.x, origPosition.y + 5, origPosition.z), "time", tweenTime, "islocal", true, "onComplete", "MoveUpFinish", "onCompleteTarget", gameObject));
		} else {
		
		}
	}
}

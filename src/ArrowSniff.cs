/*
 * Pulses a sprite's alpha while sniffing is switched on through Sniff. Each frame Update raises
 * the alpha by 0.03 and drops it back to 0.6 once it goes above 1. Switching sniffing off stops
 * the pulse and resets the alpha to 0.6.
 */
using UnityEngine;

public class ArrowSniff : MonoBehaviour
{
	float tweenTime;
	UISprite _sprite;
	bool sniff;

	float alphaLevel = 0.6f;
	float alphaStep = 0.03f;

	// Use this for initialization
	void Start ()
	{
		tweenTime = 0.2f;
		_sprite = GetComponent (typeof(UISprite)) as UISprite;
		sniff = false;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if (sniff) {
			_sprite.alpha += alphaStep;
			if (_sprite.alpha > 1.0f) {
				_sprite.alpha = alphaLevel;
			}
			_sprite.MarkAsChanged ();
		}
	}
	
	/// <summary>
	/// Each callback starts a 0.2-second iTween colour tween whose onComplete is the other
	/// callback, so alpha alternates between 1 and 0.6. The chain ends at the first callback that
	/// runs after sniff is false.
	/// </summary>
	void FadeInFinish ()
	{	
		if (!sniff) {
			return;
		}

		Debug.Log ("Arrow sniff pang");
		iTween.ColorTo (gameObject, iTween.Hash ("color", new Color (1, 1, 1, 1), "time", tweenTime, "onComplete", "FadeOutFinish", "onCompleteTarget", gameObject));
	}
	
	void FadeOutFinish ()
	{	
		if (!sniff) {
			return;
		}

		Debug.Log ("Arrow sniff ping");
		iTween.ColorTo (gameObject, iTween.Hash ("color", new Color (1, 1, 1, 0.6f), "time", tweenTime, "onComplete", "FadeInFinish", "onCompleteTarget", gameObject));
	}
	
	public void Sniff (bool f)
	{
		sniff = f;
		if (f) {
		} else {
			// Needs Start to have run first, because _sprite is only assigned there.
			_sprite.alpha = alphaLevel;
		}
	}
}

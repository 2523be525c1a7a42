/*
 * Shows a temporary score multiplier badge. scoreFactor and scoreSetTime are the shared state.
 * While at most FACTOR_LAST_TIME milliseconds (10 seconds) have passed since scoreSetTime, Update
 * shows sprite x2 to x5 for factors 2 to 5, fading it and running the splash. After that it resets
 * the factor to 0. GetScoreFactor gives the multiplier to apply, which is 1 when none is active.
 */
using UnityEngine;

public class TotemPanel : MonoBehaviour
{
	private const int FACTOR_LAST_TIME = 10000;
	private static TotemPanel _instance;

	private UISprite _totemSprite;
	private ParticleEmitter _totemEye1;
	private ParticleEmitter _totemEye2;

	private int scoreFactor;
	/// <summary>
	/// Stays DateTime.MinValue until assigned, so the elapsed time is huge and Update keeps the
	/// factor at 0.
	/// </summary>
	private System.DateTime scoreSetTime;
	private UISprite _scoreFactorSprite;
	private ScoreFactorSplash _splashSprite;

	// Use this for initialization
	void Start ()
	{
		_instance = this;
		_totemSprite = transform.FindChild ("Sprite (TotemGreen)").GetComponent (typeof(UISprite)) as UISprite;
		_totemEye1 = transform.FindChild ("TotemEyeFireLeft").GetComponent (typeof(ParticleEmitter)) as ParticleEmitter;
		_totemEye2 = transform.FindChild ("TotemEyeFireRight").GetComponent (typeof(ParticleEmitter)) as ParticleEmitter;
		_scoreFactorSprite = transform.FindChild ("Sprite (x2)").GetComponent (typeof(UISprite)) as UISprite;

		scoreFactor = 0;
		_scoreFactorSprite.alpha = 0;

		_splashSprite = _scoreFactorSprite.GetComponent (typeof(ScoreFactorSplash)) as ScoreFactorSplash;
		_splashSprite.Splash (false);

		ShowTotem (-1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Uses wall-clock DateTime.Now rather than game time, so the countdown keeps running while
		// Time.timeScale is 0.
		System.DateTime now = System.DateTime.Now;
		float dis = (float)now.Subtract (scoreSetTime).TotalMilliseconds;
		if (dis > FACTOR_LAST_TIME) {
			_scoreFactorSprite.alpha = 0;
			scoreFactor = 0;
			_splashSprite.Splash (false);
		} else {
			// Alpha falls linearly from 1.2. At 3000 ms it is 1.2 - 0.3 = 0.9; at exactly 10000 ms
			// it is 0.2, and past that the reset branch hides the badge.
			_scoreFactorSprite.alpha = 1.2f - dis / FACTOR_LAST_TIME;
			switch (scoreFactor) {
			case 2:
				_scoreFactorSprite.spriteName = "x2";
				_splashSprite.Splash (true);
				break;
			case 3:
				_scoreFactorSprite.spriteName = "x3";
				_splashSprite.Splash (true);
				break;
			case 4:
				_scoreFactorSprite.spriteName = "x4";
				_splashSprite.Splash (true);
				break;
			case 5:
				_scoreFactorSprite.spriteName = "x5";
				_splashSprite.Splash (true);
				break;
			// Any other factor, including 0 and 1, hides the badge but leaves scoreFactor
			// unchanged.
			default:
				_scoreFactorSprite.alpha = 0;
				_splashSprite.Splash (false);
				break;
			}
		}
	}

	public static TotemPanel GetInstance ()
	{
		return _instance;
	}

	public int GetScoreFactor ()
	{
		// A factor of zero or below means no active multiplier and yields 1.
		return scoreFactor > 0 ? scoreFactor : 1;
	}

	/// <summary>
	/// Accepts a totem type, but the body is empty, so Start's call with -1 changes nothing.
	/// </summary>
	public void ShowTotem (int type)
	{
	}
}

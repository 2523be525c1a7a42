/*
 * Drives the stage map. Start caches 70 child sprites named stage1 to stage70, plus the character
 * sprite. GoStage(s) shows stages up to s, scrolls the clipped panel toward stage s and stores it
 * as currentStage. CharacterJump then moves the character in two linear iTween legs: first to an
 * arc peak, then from OnCharacterJumpComplete to 25 units above that stage. GoStage must run
 * before a jump, because both legs read currentStage.
 */
using UnityEngine;

public class MapPanel : MonoBehaviour
{
	/// <summary>
	/// Must match the stageN children; Start fails on a null lookup if any of stage1 to stage70 is
	/// missing.
	/// </summary>
	const int totalStage = 70;
	
	static MapPanel _instance;
	
	int cityNum = 15;
	/// <summary>
	/// Read through CityNumPerStage and used as a divisor elsewhere, so it must stay non-zero.
	/// </summary>
	int cityNumPerStage = 5;
	float tweenTime = 0.8f;
	int currentStage;
	
	UISprite[] stages;
	UISprite character;
	
	UIPanel panel;
	
	public int CityNumPerStage {
		get { return cityNumPerStage; }
	}
	
	public int TotalStages {
		get { return totalStage; }
	}
	
	void Start ()
	{
		_instance = this;
		stages = new UISprite[totalStage];
		for (int i=0; i<totalStage; i++) {
			stages [i] = transform.FindChild ("stage" + (i + 1)).GetComponent (typeof(UISprite)) as UISprite;
		}
		character = transform.FindChild ("Sprite (character)").GetComponent (typeof(UISprite)) as UISprite;
		panel = GetComponent (typeof(UIPanel)) as UIPanel;
	}
	
	void Update ()
	{
	
	}
	
	public static MapPanel GetInstance ()
	{
		return _instance;
	}
	
	public void GoStage (int s)
	{
		Debug.Log ("^^^^MapPanel GoStage enter s=" + s);
		for (int i=0; i<totalStage; i++) {
			// With s = 3, stages[0..2] become fully opaque and stages[3..69] are set to alpha
			// 0.01.
			if (i < s) {
				stages [i].alpha = 1;
			} else {
				stages [i].alpha = 0.01f;
			}
			stages [i].MarkAsChanged ();
		}
		//check if we are in the second part, need to scroll
		GotoPos (stages [s - 1].transform.localPosition.x);
		
		// Stored zero-based; s must lie in 1..70 because stages[s - 1] is read above.
		currentStage = s - 1;
	}
	
	public void OnCharacterJumpComplete ()
	{
		iTween.MoveTo (this.character.gameObject, iTween.Hash ("position", new Vector3 (stages [currentStage].transform.localPosition.x, stages [currentStage].transform.localPosition.y + 25, character.transform.localPosition.z), "time", tweenTime, "islocal", true, "EaseType", "linear"));
	}
	
	public void CharacterJump ()
	{
		// x is halfway between character and stage, and y is their average plus 50. A character at
		// (0, 0) and a stage at (100, 40) give a peak of (50, 70).
		float x = this.character.transform.localPosition.x + (this.stages [currentStage].transform.localPosition.x - this.character.transform.localPosition.x) / 2;
		float y = (this.stages [currentStage].transform.localPosition.y + this.character.transform.localPosition.y) / 2 + 50;
		
		iTween.MoveTo (this.character.gameObject, iTween.Hash ("position", new Vector3 (x, y, character.transform.localPosition.z), "time", tweenTime, "islocal", true, "EaseType", "linear", 
		                                                       "onComplete", "OnCharacterJumpComplete", "onCompleteTarget", gameObject));
	}
	
	void GotoPos (float pos)
	{
		// Clamps the value to [-250, 250], so a stage at x = 400 scrolls only as far as 250.
		if (pos < -250) {
			pos = -250;
		}
		if (pos > 250) {
			pos = 250;
		}
		
		// Moving the transform by -pos while shifting the clip centre by +pos keeps the clipped
		// window fixed on screen and scrolls the content beneath it.
		this.transform.localPosition = new Vector3 (-pos, this.transform.localPosition.y, 0);
		panel.clipRange = new Vector4 (pos, panel.clipRange.y, panel.clipRange.z, panel.clipRange.w);
	}
}

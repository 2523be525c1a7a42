using UnityEngine;

/// <summary>
/// Chapter icon sprite, recomputed every frame from the stage.
/// </summary>
public class ChapterIcon : MonoBehaviour
{
	UISprite _sprite;

	// Use this for initialization
	void Start ()
	{
		_sprite = GetComponent (typeof(UISprite)) as UISprite;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Same chapter as ChapterLabel, by MapPanel.CityNumPerStage; for example stage 13 gives
		// (13 + 2) / 5 = chapter 3, sprite "city3".
		int chapter = (UserManager.GetInstance ().Stage + 2) / MapPanel.GetInstance ().CityNumPerStage;
		_sprite.spriteName = "city" + chapter;
	}
}

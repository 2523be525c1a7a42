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
		// Uses 8 stages per chapter; for example stage 14 gives (14 + 2) / 8 = chapter 2, sprite
		// "city2".
		int chapter = (UserManager.GetInstance ().Stage + 2) / 8;
		_sprite.spriteName = "city" + chapter;
	}
}

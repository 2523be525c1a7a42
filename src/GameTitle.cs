using UnityEngine;

/// <summary>
/// Picks the title sprite by language.
/// </summary>
public class GameTitle : MonoBehaviour
{
	UISprite _sprite;

	// Use this for initialization
	void Start ()
	{
		_sprite = GetComponent (typeof(UISprite)) as UISprite;
		// Any language other than Chinese gets the English title.
		if (LangManager.GetInstance ().IsChinese ()) {
			_sprite.spriteName = "Title";
		} else {
			_sprite.spriteName = "Title-en";
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}

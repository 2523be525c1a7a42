/*
 * Toggles background music or sound effects, as chosen by the _forMusic inspector flag. Start
 * picks the icon from the setting stored in SettingManager. Each click then reads the icon name to
 * decide the direction, saves the new setting and sets the MusicManager volume to 0 or 36.
 */
using UnityEngine;

public class MuteButtonClick : MonoBehaviour
{
	public bool _forMusic;
	UISprite _sprite;

	// Use this for initialization
	void Start ()
	{
		_sprite = transform.GetComponent (typeof(UISprite)) as UISprite;
		if (_forMusic) {
			if (SettingManager.GetInstance ().IsBGMEnable ()) {
				_sprite.spriteName = "iconM";
			} else {
				_sprite.spriteName = "iconMO";
			}
		} else {
			if (SettingManager.GetInstance ().IsSEEnable ()) {
				_sprite.spriteName = "iconV";
			} else {
				_sprite.spriteName = "iconVO";
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnClick ()
	{	
		if (_forMusic) {
			// The sprite name serves as the toggle state, so it must match the stored setting (set
			// in Start) before the first click.
			if (_sprite.spriteName.Equals ("iconM")) {
				SettingManager.GetInstance ().SetBGMEnable (false);
				_sprite.spriteName = "iconMO";
				// Muting writes 0; unmuting always restores 36, not whatever volume was set
				// before.
				MusicManager.SetBGMVolume (0);
			} else {
				SettingManager.GetInstance ().SetBGMEnable (true);
				_sprite.spriteName = "iconM";
				// Fixed unmute level; keep it equal to the sound-effect branch if both should
				// match.
				MusicManager.SetBGMVolume (36);
			}
		} else {
			if (_sprite.spriteName.Equals ("iconV")) {
				SettingManager.GetInstance ().SetSEEnable (false);
				_sprite.spriteName = "iconVO";
				MusicManager.SetSoundVolume (0);
			} else {
				SettingManager.GetInstance ().SetSEEnable (true);
				_sprite.spriteName = "iconV";
				MusicManager.SetSoundVolume (36);
			}
		}
	}
}

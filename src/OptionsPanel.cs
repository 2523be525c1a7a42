/*
 * Mirrors three stored settings (magic effect, background music and sound effects) in three NGUI
 * checkboxes. Each OnActivate handler writes its checkbox's state back to SettingManager. Start
 * loads all three checkboxes from the settings and only then sets _started.
 */
using UnityEngine;

public class OptionsPanel : MonoBehaviour
{
	UICheckbox _magicEffectCheckBox;
	UICheckbox _BGMCheckBox;
	UICheckbox _SECheckBox;
	
	/// <summary>
	/// Gates the handlers until Start finishes: setting isChecked in Start can fire the checkbox
	/// callbacks. Without the gate, those callbacks would save values back, or touch checkboxes not
	/// yet found, during loading.
	/// </summary>
	bool _started;
	
	bool _magicActive;
	bool _bgmActive;
	bool _seActive;

	// Use this for initialization
	void Start ()
	{
		_started = false;		
		_magicActive = false;
		_bgmActive = false;
		_seActive = false;
		
		GameObject go = transform.FindChild ("MagicEffectCheckbox").gameObject;
		_magicEffectCheckBox = go.GetComponent (typeof(UICheckbox)) as UICheckbox;
		
		go = transform.FindChild ("BGMCheckbox").gameObject;
		_BGMCheckBox = go.GetComponent (typeof(UICheckbox)) as UICheckbox;
		
		go = transform.FindChild ("SECheckbox").gameObject;
		_SECheckBox = go.GetComponent (typeof(UICheckbox)) as UICheckbox;
		
		_magicEffectCheckBox.isChecked = SettingManager.GetInstance ().IsMagicEffectEnable ();
		_BGMCheckBox.isChecked = SettingManager.GetInstance ().IsBGMEnable ();
		_SECheckBox.isChecked = SettingManager.GetInstance ().IsSEEnable ();
		
		// Must stay after all three isChecked assignments, or loading would trigger writes through
		// the handlers.
		_started = true;
		Debug.Log ("OptionPanel start end");
	}

	public void OnActivateBGM ()
	{
		if (!_started) {
			return;
		}
		Debug.Log ("OnActivateBGM");
		// Reads the checkbox itself, so the saved value is the state after the toggle that fired
		// this handler.
		SettingManager.GetInstance ().SetBGMEnable (_BGMCheckBox.isChecked);
	}
	
	public void OnActivateSE ()
	{
		if (!_started) {
			return;
		}
		Debug.Log ("OnActivateSE");
		SettingManager.GetInstance ().SetSEEnable (_SECheckBox.isChecked);
	}
	
	public void OnActivateMagic ()
	{
		if (!_started) {
			return;
		}
		Debug.Log ("OnActivateMagic");
		SettingManager.GetInstance ().SetMagicEffectEnable (_magicEffectCheckBox.isChecked);
	}
}

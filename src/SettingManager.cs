/*
 * Holds three on/off switches in one instance made on first use. The constructor loads them from
 * the DataManager settings record, and each setter writes all three back as a new record through
 * Save. The record is only three booleans in a fixed order, so the constructor's reads and Save's
 * writes must keep the same order.
 */
using System.IO;

/// <summary>
/// Music, sound effect and magic effect switches, all on for a new player, kept through DataManager.
/// </summary>
public class SettingManager {
	private static SettingManager _instance;

	private bool _bgmEnable = true;
	private bool _seEnable = true;
	private bool _magicEffectEnable = true;

	private SettingManager(){
		byte[] data = DataManager.loadRecord(DataManager.SETTING_DATA);
		if(data.Length == 0){
			return;
		}
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		_bgmEnable = reader.ReadBoolean();
		_seEnable = reader.ReadBoolean();
		_magicEffectEnable = reader.ReadBoolean();
	}

	public static SettingManager GetInstance(){
		if(_instance == null){
			_instance = new SettingManager();
		}
		return _instance;
	}

	/// <summary>
	/// Rewrites the whole record on every call, so each setter saves once even when the value is
	/// unchanged.
	/// </summary>
	private void Save(){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(_bgmEnable);
		writer.Write(_seEnable);
		writer.Write(_magicEffectEnable);
		writer.Flush();
		DataManager.saveRecord(DataManager.SETTING_DATA, stream.ToArray());
	}

	public bool IsBGMEnable(){
		return _bgmEnable;
	}

	public void SetBGMEnable(bool enable){
		_bgmEnable = enable;
		Save();
	}

	public bool IsSEEnable(){
		return _seEnable;
	}

	public void SetSEEnable(bool enable){
		_seEnable = enable;
		Save();
	}

	public bool IsMagicEffectEnable(){
		return _magicEffectEnable;
	}

	public void SetMagicEffectEnable(bool enable){
		_magicEffectEnable = enable;
		Save();
	}
}

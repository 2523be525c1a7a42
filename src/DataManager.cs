/*
 * Stores byte arrays in PlayerPrefs as Base64 strings under a key the caller gives. Start records
 * the static instance and runs InitData, whose body runs once per process because of the static
 * _init guard.
 */
using UnityEngine;
 
public class DataManager : MonoBehaviour { 
 
	public static bool _init = false;
	public const string GAMECENTER_DATA = "ArrowsGameCenterData";	
	public const string GAME_DATA = "ArrowsGameData";
	public const string USER_DATA = "ArrowsUserData";
	public const string SETTING_DATA = "ArrowsSettingData";	
	private static DataManager _instance = null;
	
	void Start () { 
		_instance = this;
		InitData();
	}

	public static DataManager GetInstance(){
		return _instance;
	}

	public static void InitData(){
		if (_init)
			return;
		_init = true;

		Debug.Log ("DataManager InitData....");

	}

	public static byte[] loadRecord (string name) 
	{
		string previousData = PlayerPrefs.GetString (name);
		byte[] data = System.Convert.FromBase64String(previousData);		
		return data;
	}

	/// <summary>
	/// Save is called after every write, so each record is flushed at once.
	/// </summary>
	public static void  saveRecord (string name, byte[] data) 
	{
		string datastring = System.Convert.ToBase64String(data) ;
		PlayerPrefs.SetString( name , datastring);
		PlayerPrefs.Save();
	}
	
} 

using UnityEngine;

/// <summary>
/// Whether the player bought the removal of ads; a saved flag.
/// </summary>
public class AdBannerManager {
	private const string AD_DISABLED_KEY = "AdDisabled";

	private static AdBannerManager _instance;

	public static AdBannerManager GetInstance(){
		if(_instance == null){
			_instance = new AdBannerManager();
		}
		return _instance;
	}

	public static bool IsAdDisabled(){
		return PlayerPrefs.GetInt(AD_DISABLED_KEY, 0) == 1;
	}

	public void DisableAd(){
		PlayerPrefs.SetInt(AD_DISABLED_KEY, 1);
		PlayerPrefs.Save();
	}
}

/*
 * Loads display text from TextAsset resources and returns entries by numeric index. The single
 * instance is built on the first GetInstance call. Its constructor reads a language code from
 * PlayerPrefs, picks a language index and calls ReInit, which loads four '&'-separated tables: UI,
 * level, hero and achievement text. Every lookup is bounds-checked and returns string.Empty when
 * the table is missing or the index is out of range. The level, hero and achievement tables hold
 * blocks of entries, picked by a type argument and sized by counts from LevelManager, HeroManager
 * and AchievementManagr.
 */
using UnityEngine;

public class LangManager {
	/// <summary>
	/// Each STR_ID is a direct index into the split UI table, so its position in the uiStr resource
	/// must match; inserting an entry shifts every later ID.
	/// </summary>
	public  const int STR_ID_NONE = 0;
	public  const int STR_ID_PLAY =	1;
	public	const int STR_ID_MY_HEROS =	2;
	public	const int STR_ID_ACHIEVEMENT =	3;
	public	const int STR_ID_THE_CHARTS =	4;
	public	const int STR_ID_THE_OPTIONS =	5;
	public	const int STR_ID_THE_ABOUT =	6;
	public	const int STR_ID_OK =	7;
	public	const int STR_ID_BACK =	8;
	public	const int STR_ID_VERSION =	9;
	public	const int STR_ID_IGAME =	10;
	public	const int STR_ID_DEVELOPER = 	11;
	public	const int STR_ID_TESTER= 	12;
	public	const int STR_ID_MAGIC_EFFECT = 	13;
	public	const int STR_ID_BGM	= 14;
	public	const int STR_ID_SE	= 15;
	public	const int STR_ID_PLAY_AGAIN	= 16;
	public	const int STR_ID_NEXT_LEVEL	= 17;
	public	const int STR_ID_EXP	= 18;
	public	const int STR_ID_CORNS 	= 19;
	public	const int STR_ID_AWARD 	= 20;
	public	const int STR_ID_WIN	= 21;
	public	const int STR_ID_LOSE	= 22;
	public	const int STR_ID_HERO_TYPE_METAL	= 23;
	public	const int STR_ID_HERO_TYPE_WOOD	= 24;
	public	const int STR_ID_HERO_TYPE_WATER	= 25;
	public	const int STR_ID_HERO_TYPE_FIRE	= 26;
	public	const int STR_ID_HERO_TYPE_STONE	= 27;
	public	const int STR_ID_HERO_TYPE_BLACK	= 28;
	public	const int STR_ID_HERO_TYPE_LIGHT	= 29;
	public	const int STR_ID_GAME_END_PROMPT	= 30;
	public	const int STR_ID_CONTINUE_GAME	= 31;
	public	const int STR_ID_BACK_MAIN_MENU	= 32;
	public	const int STR_ID_LEVEL	= 33;
	public	const int STR_ID_ATTACK_AMT	= 34;
	public	const int STR_ID_LIFE	= 35;
	public	const int STR_ID_ATTACK_TYPE	= 36;
	public	const int STR_ID_SPECIAL_SKILL	= 37;
	public	const int STR_ID_HERO_TIP	= 38;
	public	const int STR_ID_ATTACK_TYPE_SINGLE	= 39;
	public	const int STR_ID_ATTACK_TYPE_ALL = 40;
	public	const int STR_ID_COMBO	= 41;
	public	const int STR_ID_SYSTEM_MENU	= 42;
	public	const int STR_ID_NEW_GAME	= 43;
	public	const int STR_ID_HEAL_AMT	= 44;
	public	const int STR_ID_HERO_TYPE	= 45;
	public	const int STR_ID_HELP	= 46;
	public	const int STR_ID_HELP_CONTENT	= 47;
	public	const int STR_ID_DODGE	= 48;
	public	const int STR_ID_CRITICAL	= 49;
	public	const int STR_ID_VAMPIRE	= 50;
	public	const int STR_ID_DIAOCHAN_SPECIAL_SKILL	= 51;
	public	const int STR_ID_ZHANGJIAO_SPECIAL_SKILL	= 52;
	public	const int STR_ID_ZHAOYUN_SPECIAL_SKILL	= 53;
	public	const int STR_ID_AT_LEAST_ONE_HERO	= 54;
	public	const int STR_ID_AT_MOST_FIVE_HERO	= 55;
	public	const int STR_ID_NO_ENOUGH_CORNS	= 56;
	public	const int STR_ID_LEVEL_LOCK	= 57;
	public	const int STR_ID_CANCEL	= 58;
	public	const int STR_ID_GET_CORNS	= 59;
	/// <summary>
	/// No IDs are named between 60 and 88, and the next one is 89, so the UI table keeps the slots
	/// 60 to 88 for tips.
	/// </summary>
	public	const int STR_ID_GAME_TIP_START	= 60;
	public	const int STR_ID_GAME_TIP_END	= 88;
	public	const int STR_ID_PURCHASE_OK	= 89;
	public	const int STR_ID_PURCHASE_FAIL	= 90;
	public	const int STR_ID_PURCHASE_RESTORE	= 91;
	public	const int STR_ID_LOSE_AGAIN_PICK_HEROS	= 92;
	public	const int STR_ID_PICK_HEROS	= 93;
	public	const int STR_ID_ENABLE_IA_SETTING	= 94;
	public	const int STR_ID_REQUEST_PRODUCT_INFO	= 95;
	public	const int STR_ID_BUY_PRODUCT	= 96;
	public	const int STR_ID_TIME_OUT	= 97;
	/// <summary>
	/// Language indexes used by _currentLangIndex and the ReInit switch.
	/// </summary>
	public	const int LANG_NONE = 0;
	public	const int LANG_ENGLISH = 1;
	public	const int LANG_S_CHINESE = 2;
	public	const int LANG_T_CHINESE = 3;
	

	private static LangManager _instance;

	private int         _currentLangIndex;
	private string[] 	_strings;
	private string[]	_levelStrings;
	private string[] 	_heroStrings;
	private string[]	_achievementStrings;

	
	/// <summary>
	/// Every branch below, including the fallback, sets LANG_ENGLISH, so ReInit loads the _en
	/// resources.
	/// </summary>
	private LangManager(){
		//获得当前的语言	
		string lang = PlayerPrefs.GetString("YourLanguageKey");

		Debug.Log ("GetCurrentLanguage  lang="+lang);

		if( lang.Equals("en")){
			_currentLangIndex = LANG_ENGLISH;
		}
		else if( lang.Equals("zh-Hant"))
		{
			_currentLangIndex = LANG_ENGLISH;
		}
		else if( lang.Equals("zh-Hans"))
		{
			_currentLangIndex = LANG_ENGLISH;
		}
		else
		{
			_currentLangIndex = LANG_ENGLISH;
		}
		// The tables load here, so the first GetInstance call pays for four resource reads.
		ReInit ();
			
	}
	
	public static LangManager GetInstance()
	{
		if( _instance == null )
		{	
			_instance = new LangManager();
		}
		return _instance;
	}
	
	/// <summary>
	/// True only for the two Chinese indexes. The constructor sets LANG_ENGLISH in every branch and
	/// nothing else here assigns the index, so this returns false.
	/// </summary>
	public bool IsChinese(){
		if (_currentLangIndex == LANG_S_CHINESE || _currentLangIndex == LANG_T_CHINESE)
						return true;
		return false;

	}
	
	public string GetString(int id){
		if (_strings == null || id < 0 || id >= _strings.Length) {
			return string.Empty;
		} else {
			return _strings[id];
		}
	}


	/// <summary>
	/// Type 1 reads entry level. Type 2 reads the second block, shifted by LevelManager's total:
	/// with 30 levels, level 3 reads entry 33. Any other type returns string.Empty.
	/// </summary>
	public string GetLevelString(int level,int type){
		switch (type) {
		case 1:
			if (_levelStrings == null || level < 0 || level >= _levelStrings.Length) {
				return string.Empty;
			} else {
				return _levelStrings[level];
			}
		case 2:
			if (_levelStrings == null || (level + LevelManager.GetInstance().GetTotalLevels())< 0 ||
			    (level + LevelManager.GetInstance().GetTotalLevels()) >= _levelStrings.Length) {
				return string.Empty;
			} else {
				return _levelStrings[level + LevelManager.GetInstance().GetTotalLevels()];
			}
		default:
			break;
		}



	
		return string.Empty;
	}

	/// <summary>
	/// The hero table has three blocks of GetHeroCount() entries: type 1 uses id, type 2 id+count,
	/// type 3 id+2×count. With 10 heroes, id 4 and type 3 read entry 24.
	/// </summary>
	public string GetHeroString(int id,int type){
		switch( type){
		case 1:
			if (_heroStrings == null || id < 0 || id >= _heroStrings.Length) {
				return string.Empty;
			} else {
				return _heroStrings[id];
			}
		case 2:
			if (_heroStrings == null || (id + HeroManager.GetInstance().GetHeroCount()) < 0 
			    || (id + HeroManager.GetInstance().GetHeroCount()) >= _heroStrings.Length) {
				return string.Empty;
			} else {
				return _heroStrings[id + HeroManager.GetInstance().GetHeroCount()];
			}
		case 3:
			if (_heroStrings == null || (id + HeroManager.GetInstance().GetHeroCount()*2) < 0 
			    || (id + HeroManager.GetInstance().GetHeroCount()*2) >= _heroStrings.Length) {
				return string.Empty;
			} else {
				return _heroStrings[id + HeroManager.GetInstance().GetHeroCount()*2];
			}
		default :
		return string.Empty;
		}


	}
	
	/// <summary>
	/// Two blocks sized by AchievementManagr's count; with 12 achievements, id 5 and type 2 read
	/// entry 17.
	/// </summary>
	public string GetAchievementString(int id,int type){
		switch (type) {
		case 1:
			if (_achievementStrings == null || id < 0 || id >= _achievementStrings.Length) {
				return string.Empty;
			} else {
				return _achievementStrings[id];
			}
		case 2:
			if (_achievementStrings == null || (id + AchievementManagr.GetInstance().GetArchievementCount())< 0
			    || (id + AchievementManagr.GetInstance().GetArchievementCount()) >= _achievementStrings.Length) {
				return string.Empty;
			} else {
				return _achievementStrings[id + AchievementManagr.GetInstance().GetArchievementCount()];
			}
		default :
		return string.Empty;
		}
	}
	
	/// <summary>
	/// Replaces all four tables for the current index; LANG_NONE and unknown indexes use the _cn
	/// resources, and LANG_T_CHINESE uses _tn.
	/// </summary>
	public void ReInit(){
		switch( _currentLangIndex)
		{
		case LANG_ENGLISH:
			readStr("uiStr_en");
			readLevelStr("levelStr_en");
			readHeroStr("heroStr_en");
			readAchievementStr("achievementStr_en");
			break;
		case LANG_NONE:
		case LANG_S_CHINESE:
			readStr("uiStr_cn");
			readLevelStr("levelStr_cn");
			readHeroStr("heroStr_cn");
			readAchievementStr("achievementStr_cn");
			break;
		case LANG_T_CHINESE:
			readStr("uiStr_tn");
			readLevelStr("levelStr_tn");
			readHeroStr("heroStr_tn");
			readAchievementStr("achievementStr_tn");
			break;
		default :
			readStr("uiStr_cn");
			readLevelStr("levelStr_cn");
			readHeroStr("heroStr_cn");
			readAchievementStr("achievementStr_cn");
			break;



		}
	}

	/// <summary>
	/// Splits the whole text on '&amp;', so entry n is the text after the n-th ampersand. Newlines
	/// stay inside entries, and a trailing '&amp;' adds an empty last entry. A null text keeps the
	/// previous array.
	/// </summary>
	private void readAchievementStr(string filename){
		TextAsset asset = Resources.Load (filename) as TextAsset;
		string fileCt = asset.text;
		
		if (fileCt != null) {
			_achievementStrings = fileCt.Split('&');			
		}
		
	}

	/// <summary>
	/// Same splitting, filling _heroStrings.
	/// </summary>
	private void readHeroStr(string filename){
		TextAsset asset = Resources.Load (filename) as TextAsset;
		string fileCt = asset.text;
		
		if (fileCt != null) {
			_heroStrings = fileCt.Split('&');			
		}
		
	}

	/// <summary>
	/// Same splitting, filling _levelStrings.
	/// </summary>
	private void readLevelStr(string filename){
		TextAsset asset = Resources.Load (filename) as TextAsset;
		string fileCt = asset.text;
		
		if (fileCt != null) {
			_levelStrings = fileCt.Split('&');			
		}



	}
	
	/// <summary>
	/// Same splitting, filling _strings.
	/// </summary>
	private void readStr(string filename){

		TextAsset asset = Resources.Load (filename) as TextAsset;
		string fileCt = asset.text;
		
		if (fileCt != null) {
			_strings = fileCt.Split('&');			
		}
		
	}
}

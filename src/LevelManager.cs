/// <summary>
/// Number of stage layouts, which sizes the blocks of the level strings.
/// </summary>
public class LevelManager {
	private const int TOTAL_LEVELS = 70;

	private static LevelManager _instance;

	public static LevelManager GetInstance(){
		if(_instance == null){
			_instance = new LevelManager();
		}
		return _instance;
	}

	public int GetTotalLevels(){
		return TOTAL_LEVELS;
	}
}

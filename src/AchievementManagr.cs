/// <summary>
/// This game defines no achievements, so the achievement strings have no blocks.
/// </summary>
public class AchievementManagr {
	private static AchievementManagr _instance;

	public static AchievementManagr GetInstance(){
		if(_instance == null){
			_instance = new AchievementManagr();
		}
		return _instance;
	}

	public int GetArchievementCount(){
		return 0;
	}
}

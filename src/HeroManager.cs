/// <summary>
/// This game defines no heroes, so the hero strings have no blocks.
/// </summary>
public class HeroManager {
	private static HeroManager _instance;

	public static HeroManager GetInstance(){
		if(_instance == null){
			_instance = new HeroManager();
		}
		return _instance;
	}

	public int GetHeroCount(){
		return 0;
	}
}

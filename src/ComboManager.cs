/// <summary>
/// Counts the matches the player's swaps made since the last swap that matched nothing.
/// </summary>
public class ComboManager {
	private static ComboManager _instance;
	private int _combo;

	public static ComboManager GetInstance(){
		if(_instance == null){
			_instance = new ComboManager();
		}
		return _instance;
	}

	public int GetCombo(){
		return _combo;
	}

	public void Add(){
		_combo++;
	}

	public void Wrong(){
		_combo = 0;
	}
}

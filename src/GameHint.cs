using UnityEngine;

/// <summary>
/// Points the blinking arrow at the cube that can move, the way it can move, for a few seconds.
/// Lies in the GamePanel's space, so a cube's place from GameEngine.GetCubePosition is the arrow's.
/// Off the board the arrow waits at y 2000 (it stays active, so ArrowSniff keeps its sprite).
/// </summary>
public class GameHint : MonoBehaviour {
	const float SHOW_TIME = 3f;

	private static GameHint _instance;

	// The arrow sprite, pointing right when not rotated, with an ArrowSniff.
	public GameObject arrow;

	private float _timeLeft;

	void Start () {
		_instance = this;
		arrow.transform.localPosition = new Vector3(0, 2000, -2f);
	}

	void Update () {
		if(_timeLeft > 0){
			_timeLeft -= Time.deltaTime;
			if(_timeLeft <= 0){
				(arrow.GetComponent(typeof(ArrowSniff)) as ArrowSniff).Sniff(false);
				arrow.transform.localPosition = new Vector3(0, 2000, -2f);
			}
		}
	}

	public static GameHint GetInstance(){
		return _instance;
	}

	public void Show(int x, int y, int direction){
		Vector3 pos = GameEngine.GetInstance().GetCubePosition(x, y);
		arrow.transform.localPosition = new Vector3(pos.x, pos.y, -2f);
		arrow.transform.localRotation = new Quaternion(0, 0, 0, 1);
		switch(direction){
		case GameEngine.HINT_DRECTION_UP:
			arrow.transform.Rotate(new Vector3(0, 0, 90));
			break;
		case GameEngine.HINT_DRECTION_LEFT:
			arrow.transform.Rotate(new Vector3(0, 0, 180));
			break;
		case GameEngine.HINT_DRECTION_DOWN:
			arrow.transform.Rotate(new Vector3(0, 0, 270));
			break;
		}
		(arrow.GetComponent(typeof(ArrowSniff)) as ArrowSniff).Sniff(true);
		_timeLeft = SHOW_TIME;
	}
}

using UnityEngine;

/// <summary>
/// Switches between the seven views: 1 main menu, 2 game, 3 leaderboard, 4 about, 5 coin shop,
/// 6 map, 7 chapter complete. Hidden views stay active, moved aside by HIDE_OFFSET in x, because
/// their scripts are still called while hidden.
/// </summary>
public class UIManager : MonoBehaviour
{
	private const float HIDE_OFFSET = 5000f;

	/// <summary>
	/// views[0] is view 1, up to views[6] for view 7.
	/// </summary>
	public GameObject[] views;
	public Camera uiCamera;

	private static UIManager _instance;

	private Vector3[] _viewPositions;
	private int _currentView;

	void Awake ()
	{
		_instance = this;
	}

	void Start ()
	{
		_viewPositions = new Vector3[views.Length];
		for (int i=0; i<views.Length; i++) {
			_viewPositions [i] = views [i].transform.localPosition;
		}
		// The scene opens on the main menu; BackgroundPanel starts on its main background itself.
		PlaceViews (1);
	}

	public static UIManager GetInstance ()
	{
		return _instance;
	}

	void PlaceViews (int n)
	{
		_currentView = n;
		for (int i=0; i<views.Length; i++) {
			if (i == n - 1) {
				views [i].transform.localPosition = _viewPositions [i];
			} else {
				views [i].transform.localPosition = _viewPositions [i] + new Vector3 (HIDE_OFFSET, 0, 0);
			}
		}
	}

	public void ShowView (int n)
	{
		Debug.Log ("ShowView  n=" + n);
		PlaceViews (n);
		
		switch (n) {
		case 2:
			BackgroundPanel.GetInstance ().ShowGameBg ();
			break;
		case 6:
			BackgroundPanel.GetInstance ().ShowMapBg ();
			MapPanel.GetInstance ().CharacterJump ();
			// The map's Go button plays GameView's stage + 1, the saved stage.
			GameView.GetInstance ().Stage = UserManager.GetInstance ().Stage - 1;
			// GameEngine.GameStart picks the cube kinds by StageManager's stage before it loads the stage.
			StageManager.GetInstance ().GotoStage (UserManager.GetInstance ().Stage);
			break;
		case 4:
			BackgroundPanel.GetInstance ().ShowMainBg ();
			AutoScrollLabel.GetInstance ().ScrollFromStart ();
			break;
		default:
			BackgroundPanel.GetInstance ().ShowMainBg ();
			break;
		}
	}

	public int CurrentView ()
	{
		return _currentView;
	}

	public Camera GetUICamera ()
	{
		return uiCamera;
	}
}

using UnityEngine;

/// <summary>
/// Score bullet fired by a destroyed cube: flies up to the score and adds its value, times the
/// engine's magic factor, on arrival.
/// </summary>
public class ScoreBulet : MonoBehaviour {
	// Where it flies: the score label's place, local to the UI camera it is parented to.
	public Vector3 target = new Vector3(0, 400, 0);
	public float flyTime = 0.5f;

	private int _score;

	void Start () {
		iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", flyTime, "islocal", true,
											"onComplete", "OnArrive", "onCompleteTarget", gameObject));
	}

	public void SetScore(int score){
		_score = score;
	}

	void OnArrive(){
		GameView.GetInstance().AddScoreByCombo(_score * GameEngine.GetInstance().GetMagicFactor());
		Destroy(gameObject);
	}
}

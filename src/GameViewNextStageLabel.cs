using UnityEngine;

/// <summary>
/// Shows the stage after GameView's current one, refreshed every frame. It hides the sibling
/// LevelComplete label while that stage reads "Stage 1", which is when Stage is 0.
/// </summary>
public class GameViewNextStageLabel : MonoBehaviour {
	private UILabel	_label;
	private UILabel	_stageCompleteLabel;
	
	void Start () {
		_label = transform.GetComponent(typeof(UILabel)) as UILabel;
		_stageCompleteLabel = transform.parent.FindChild("LevelComplete-Label").GetComponent(typeof(UILabel)) as UILabel;
	}
	
	void Update () {
		_label.text = "Stage " + (GameView.GetInstance().Stage + 1).ToString();
		if(_label.text.Equals("Stage 1")){
			_stageCompleteLabel.alpha = 0;
		}else{
			_stageCompleteLabel.alpha = 1;
		}
	}
}

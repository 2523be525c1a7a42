/*
 * Counts the displayed number toward a target by one step per frame; SetNumber sets a new target,
 * and SetNumberIm jumps there at once.
 */
using UnityEngine;

public class NumberLabel : MonoBehaviour {
	private int _number;
	private int _targetNumber;
	private UILabel	_label;

	void Start () {
		_label = GetComponent(typeof(UILabel)) as UILabel;
	}
	
	
	void Update () {
		// The step shrinks as the gap closes, so it never overshoots. A gap over 300 moves 20 and
		// stays above 280; a gap of 11 moves 4 and leaves 7.
		int step = 1;
		if(Mathf.Abs(_targetNumber - _number) > 300){
			step = 20;
		}else if(Mathf.Abs(_targetNumber - _number) > 150){
			step = 10;
		}else if(Mathf.Abs(_targetNumber - _number) > 10){
			step = 4;
		}else{
			step = 1;
		}
		if(_number > _targetNumber){
			_number = _number - step;
			_label.text = _number.ToString();
		}else if(_number < _targetNumber){
			_number = _number + step;
			_label.text = _number.ToString();
		}else{
			_label.text = _number.ToString();
		}
	}
	
	public void	SetNumber(int number){
		_targetNumber = number;
	}
	public void	SetNumberIm(int number){
		_number = _targetNumber = number;
	}
}

using UnityEngine;

/// <summary>
/// Moves a UISlider toward a target value by 0.01 per frame and redraws its foreground sprite after
/// each change.
/// </summary>
public class NumberSlider : MonoBehaviour {
	
	private UISlider _slider;
	private UISlicedSprite _foreground;
	/// <summary>
	/// -2 marks "no target yet"; SetValue is the only way to make it non-negative.
	/// </summary>
	private float _value = -2.0f;
	private float _targetValue = -2.0f;
	private const float STEP = 0.01f;
	void Start () {
		_slider = GetComponent(typeof(UISlider)) as UISlider;
		_foreground = transform.FindChild("Foreground").GetComponent(typeof(UISlicedSprite)) as UISlicedSprite;
	}
	
	
	void Update () {
		// Nothing to move to until SetValue has given a target.
		if(_targetValue < 0) return;
		// Within one step it snaps to the target. For example, going from 0.5 to 0.8 takes about
		// 30 frames.
		if(Mathf.Abs(_targetValue - _slider.sliderValue) <= STEP){
			_slider.sliderValue = _targetValue;
			_foreground.MarkAsChanged();
			_slider.ForceUpdate();
		}else if(_targetValue < _slider.sliderValue){
			_slider.sliderValue = _slider.sliderValue - STEP;
			_foreground.MarkAsChanged();
			_slider.ForceUpdate();
		}else if(_targetValue > _slider.sliderValue){
			_slider.sliderValue = _slider.sliderValue + STEP;
			_foreground.MarkAsChanged();
			_slider.ForceUpdate();
		}
	}
	
	public void	SetValue(float v){
		// Values outside 0 to 1 are ignored and the previous target is kept.
		if(v < 0 || v > 1) return;
		_targetValue = v;
	}
}

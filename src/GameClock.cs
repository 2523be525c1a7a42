using UnityEngine;

/// <summary>
/// The time bar: sits on the NumberSlider it drives and shows the part of the time left.
/// </summary>
public class GameClock : MonoBehaviour {
	private static GameClock _instance;
	private NumberSlider _slider;

	void Start () {
		_instance = this;
		_slider = GetComponent(typeof(NumberSlider)) as NumberSlider;
	}

	public static GameClock GetInstance(){
		return _instance;
	}

	public void UpdateTime(double costMs, int limitSeconds){
		_slider.SetValue(1f - (float)(costMs / (limitSeconds * 1000.0)));
	}

	// The bonus count-down at the end of a stage drains the bar the same way.
	public void UpdateTimeEx(double costMs, int limitSeconds){
		UpdateTime(costMs, limitSeconds);
	}
}

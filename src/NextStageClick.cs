/*
 * Sets and handles the next-stage panel's label, which reads "Stage area-city". A click advances
 * the stage only while the game timer is not running.
 */
using UnityEngine;

public class NextStageClick : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		if(GameEngine.GetInstance().GameTimePlaying())return;
		GameView.GetInstance().NextStage();
	}
	
	public void	SetStage(int stage){
		UILabel label = transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
		// Example with 5 cities per stage: stage 7 gives area 2, city 2; stage 10 gives area 2,
		// remainder 0, so city becomes 5. CityNumPerStage must be nonzero or the division throws.
		int area = (stage-1) / MapPanel.GetInstance().CityNumPerStage +1;
		int city = stage % MapPanel.GetInstance().CityNumPerStage;
		if(city == 0)city = MapPanel.GetInstance().CityNumPerStage;
		label.text = "Stage " + area + "-" + city;
	}
}

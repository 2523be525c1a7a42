using UnityEngine;

/// <summary>
/// Chapter-complete label, recomputed every frame.
/// </summary>
public class ChapterLabel : MonoBehaviour
{	
	UILabel _label;

	// Use this for initialization
	void Start ()
	{
		_label = GetComponent (typeof(UILabel)) as UILabel;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Divides by MapPanel.CityNumPerStage, which is 5, as ChapterIcon does; stage 13 gives
		// (13 + 2) / 5 = 3.
		int chapter = (UserManager.GetInstance ().Stage + 2) / MapPanel.GetInstance ().CityNumPerStage;
		_label.text = "Chapter " + chapter + "\nComplete!";
	}
}

/*
 * Fills a scrollable grid with leaderboard rows and toggles a loading panel. Start caches the
 * child "grid" and the sibling "Loading-Panel", and stores itself in the static instance.
 * ShowScores adds one ScoreItemPrefab row per score, fills its ID and score labels, repositions
 * the grid and hides the loading panel by scaling it to zero. ClearScores destroys every row and
 * shows the loading panel again at scale one.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

public class LeaderBoardPanel : MonoBehaviour
{
	public GameObject ScoreItemPrefab;
	private static LeaderBoardPanel _instance;
	private UIGrid _grid;
	private UIPanel _loadingPanel;
	private UIDraggablePanel _dragPanel;
	
	// Use this for initialization
	void Start ()
	{
		_instance = this;
		_grid = transform.FindChild ("grid").GetComponent (typeof(UIGrid)) as UIGrid;
		_loadingPanel = transform.parent.FindChild ("Loading-Panel").GetComponent (typeof(UIPanel)) as UIPanel;
		_dragPanel = transform.GetComponent (typeof(UIDraggablePanel)) as UIDraggablePanel;

	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public static LeaderBoardPanel GetInstance ()
	{
		return _instance;
	}
	
	public void ShowScores (IScore[] scores)
	{
		Debug.Log ("ShowScores  enter   scores count=");

		GameObject item;
		UILabel labelID;
		UILabel labelScore;
		
		// foreach casts each IScore to the concrete Score class, so an element of any other IScore
		// type throws InvalidCastException.
		foreach (Score score in scores){
			item = Instantiate (ScoreItemPrefab) as GameObject;
			item.transform.parent = _grid.transform;
			// Assigning a parent keeps the world scale, so the local scale is reset to one to
			// match the prefab size inside the grid.
			item.transform.localScale = new Vector3 (1, 1, 1);
			
			labelID = item.transform.FindChild ("ID-Label").GetComponent (typeof(UILabel)) as UILabel;
			labelScore = item.transform.FindChild ("Score-Label").GetComponent (typeof(UILabel)) as UILabel;
			
			labelID.text = score.userID;
			labelScore.text = score.formattedValue;
		}
		_grid.Reposition ();
		_loadingPanel.transform.localScale = new Vector3 (0, 0, 0);
	}

	public void ClearScores ()
	{
		{
			GameObject item;
			int childCount = _grid.transform.childCount;
			
			// childCount is read once; Unity delays Destroy until the end of the frame, so
			// GetChild(i) still sees every child throughout the loop.
			for (int i = 0; i < childCount; i++) {
				item = _grid.transform.GetChild (i).gameObject;
				Destroy (item);
			}
		}
		_loadingPanel.transform.localScale = new Vector3 (1, 1, 1);
	}
}

using UnityEngine;

/// <summary>
/// Click handler with no action.
/// </summary>
public class GameCenterButton : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnClick ()
	{	
	}
}

// Stand-in for the PlayHaven ads plugin: an ad request is logged and recorded, nothing is shown.
using System.Collections.Generic;
using UnityEngine;

public class PlayHavenManager
{
	public static PlayHavenManager instance = new PlayHavenManager();
	public static List<string> Requests = new List<string>();	// placements asked for, read by the host and tests

	public void ContentRequest(string placement, bool showsOverlayImmediately)
	{
		Debug.Log("PlayHavenManager.ContentRequest " + placement);
		Requests.Add(placement);
	}
}

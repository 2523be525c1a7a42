/*
 * Forwards a click to the GameView singleton's NotifyGameClearFinishExt; Start and Update do
 * nothing.
 */
using UnityEngine;

public class ContinueGoButton : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	void OnClick ()
	{	
		GameView.GetInstance ().NotifyGameClearFinishExt ();
	}
}

using UnityEngine;


/// <summary>
/// Click on the empty area around a dialog; only logs, so such clicks do not close the dialog.
/// </summary>
public class MessageWindowBlankClick : MonoBehaviour
{

	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	void OnClick()
	{
		
		Debug.Log ("MessageWindowBlankClick  enter");
		
	}
}

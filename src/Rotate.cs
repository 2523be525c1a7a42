using UnityEngine;

public class Rotate : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns 2 degrees about Z per frame, so the visible speed depends on frame rate.
		transform.Rotate(new Vector3(0,0,2));
	}
}

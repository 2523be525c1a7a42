/*
 * Moves the object each frame by equal x and y steps, where the step is its starting x divided by
 * a random 8 to 11. Once x reaches 0, it pins x and y at 0 and divides the scale by 1.5 on every
 * later frame.
 */
using UnityEngine;

public class WaterAttackFall : MonoBehaviour {
	private const int FALL_FRAMES = 10;
	private float step;
	
    void Start () {
		step = transform.localPosition.x/Random.Range(8, 12);
    }
	
	void Update ()
	{
		if ( transform.localPosition.x <= 0f)
		{
			transform.localPosition = new Vector3(0f,0f,transform.localPosition.z);
			step = 0;
			transform.localScale /= 1.5f;
		}
		else{
		transform.localPosition = new Vector3(transform.localPosition.x-step, transform.localPosition.y-step ,transform.localPosition.z);
		}
	}
    
}

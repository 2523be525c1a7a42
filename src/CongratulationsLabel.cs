using UnityEngine;

public class CongratulationsLabel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The label is visible only from stage 60 on; scale zero hides it.
		if (UserManager.GetInstance ().Stage >= 60) {
			this.transform.localScale = new Vector3 (40, 40, 1);
		} else {
			this.transform.localScale = new Vector3 (0, 0, 1);
		}
	}
}

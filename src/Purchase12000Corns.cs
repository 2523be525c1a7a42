using UnityEngine;

/// <summary>
/// Buys 12000 coins unless a purchase is already in progress.
/// </summary>
public class Purchase12000Corns : MonoBehaviour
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
		// Blocks a second purchase while one is pending, showing a warning instead.
		if (IAPConnection.GetInstance ().Purchasing) {
			MessageWindow.GetInstance ().ShowWarning ("Processing the previous request...Hold on please");
		} else {
			IAPConnection.GetInstance ().Buy12000Corns ();
		}
	}
}

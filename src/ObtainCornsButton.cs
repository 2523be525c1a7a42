using UnityEngine;

/// <summary>
/// Asks the purchase service for product information.
/// </summary>
public class ObtainCornsButton : MonoBehaviour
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
		IAPConnection.GetInstance ().ReadProductInfo ();
	}
}

using UnityEngine;

/// <summary>
/// Holds font references for other scripts to pick from; has no per-frame logic.
/// </summary>
public class FontConfig : MonoBehaviour
{
	public UIFont  refFont36;
	public UIFont  refFont24;
	public UIFont  jianzhi36;
	public UIFont  jianzhi24;
	public UIFont  Miaowu36;
	public UIFont  Miaowu24;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}

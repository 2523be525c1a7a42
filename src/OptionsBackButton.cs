/*
 * Provides a click handler whose body is empty, so clicking does nothing.
 */
using UnityEngine;

public class OptionsBackButton : MonoBehaviour
{
	void OnClick ()
	{	
	}
}

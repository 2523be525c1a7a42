using UnityEngine;

/// <summary>
/// The hammer marker. The cubes move it over the one tapped in hammer mode; off the board it
/// waits at y 2000, where GameEngine also puts it back.
/// </summary>
public class ChuiScript : MonoBehaviour {
	private static ChuiScript _instance;

	void Start () {
		_instance = this;
		transform.localPosition = new Vector3(0, 2000, -2f);
	}

	public static ChuiScript GetInstance(){
		return _instance;
	}
}

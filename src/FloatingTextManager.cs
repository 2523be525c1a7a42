using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a short text from the label prefab, floats it up and removes it.
/// </summary>
public class FloatingTextManager : MonoBehaviour {
	const float FLOAT_HEIGHT = 60f;

	private static FloatingTextManager _instance;

	// A GameObject with a UILabel.
	public GameObject labelPrefab;

	// Floating label -> the height it floats up to.
	private Hashtable _labels = new Hashtable();

	void Start () {
		_instance = this;
	}

	public static FloatingTextManager GetInstance(){
		return _instance;
	}

	public void DisplayTextAt(Transform parent, float x, float y, string text, float scale = 1f, float time = 1f){
		GameObject go = Instantiate(labelPrefab) as GameObject;
		go.transform.parent = parent;
		go.transform.localScale = labelPrefab.transform.localScale * scale;
		go.transform.localPosition = new Vector3(x, y, -5f);
		(go.GetComponent(typeof(UILabel)) as UILabel).text = text;
		_labels[go] = y + FLOAT_HEIGHT;
		iTween.MoveTo(go, iTween.Hash("position", new Vector3(x, y + FLOAT_HEIGHT, -5f), "time", time, "islocal", true,
									"onComplete", "OnFloatComplete", "onCompleteTarget", gameObject));
	}

	// The tween does not say which label arrived: remove every label that is at its height.
	void OnFloatComplete(){
		ArrayList arrived = new ArrayList();
		foreach(DictionaryEntry e in _labels){
			GameObject go = e.Key as GameObject;
			if(go.transform.localPosition.y >= (float)e.Value){
				arrived.Add(go);
			}
		}
		foreach(GameObject go in arrived){
			_labels.Remove(go);
			Destroy(go);
		}
	}
}

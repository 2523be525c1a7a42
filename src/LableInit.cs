using UnityEngine;

public class LableInit : MonoBehaviour
{
	public int stringID;
	private UILabel _label;
	// Use this for initialization
	void Start ()
	{
		// Expects a UILabel on the same object; the text is set only once, at Start.
		_label= gameObject.GetComponent(typeof(UILabel)) as UILabel;
		_label.text = LangManager.GetInstance().GetString(stringID);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}

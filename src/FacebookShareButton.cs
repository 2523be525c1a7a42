/*
 * Shows whether sharing is available by tinting an NGUI sprite white or grey. The button starts
 * disabled, and a click while enabled turns it off again; clicks while disabled are ignored.
 */
using UnityEngine;
using Prime31;

public class FacebookShareButton : MonoBehaviour
{
	private static FacebookShareButton _instance;
	public  UISprite _sprite;
	private bool _enabled;

	public bool Enabled
	{
		get { return _enabled; }
		set { 
			_enabled = value; 
			Debug.Log("FacebookShareButton Enabled = "+_enabled);
			if(_enabled){
				_sprite.color = new Color(1f,1f,1f,1f);
			}else{
				// Grey at 0.4 with full alpha marks the disabled state; MarkAsChanged makes the
				// sprite redraw with the new colour.
				_sprite.color = new Color(0.4f,0.4f,0.4f,1f);
			}
			_sprite.MarkAsChanged();
			
		}
	} 
	// Use this for initialization
	void Start ()
	{
		_instance= this;
		Enabled = false;
	}

	public static FacebookShareButton GetInstance(){
		return _instance;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnClick ()
	{
		Debug.Log("FacebookShareButton OnClick enter");

		if(!Enabled)
			return;

		Debug.Log("FacebookShareButton OnClick enabled  TRUE");
		Enabled = false;

	}
}

using UnityEngine;

/// <summary>
/// Flashes the sprite while splashing: one frame in four is white and the others are tinted blue.
/// </summary>
public class ScoreFactorSplash : MonoBehaviour {
	private UISprite 	_sprite;
	private int 		_splashIndex = 0;
	private bool 		_splash = false;
	
	void Start () {
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		_splash = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!_splash)return;
		_splashIndex++;
		if(_splashIndex % 4 == 0){
			_sprite.color = new Color(1,1,1,1);
		}else{
			_sprite.color = new Color(0.5f, 0.5f, 1,1);
		}
	}
	
	public void Splash(bool v){
		// Turning the flash off leaves the sprite in whatever colour it last had.
		_splash = v;
	}
}

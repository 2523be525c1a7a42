/*
 * Drives the full-screen background sprite by choosing its image and scale and fading its alpha
 * toward a level set by the current mode. ShowMainBg, ShowGameBg and ShowMapBg set the mode.
 * Update then moves alpha by 0.004 per frame: up toward 0.7 for main, or down toward 0.5 for game
 * and 0.3 for map, clamping at the target.
 */
using UnityEngine;

public class BackgroundPanel : MonoBehaviour
{
	
	private const int STATUS_MAIN=1;
	private const int STATUS_GAME=2;
	private const int STATUS_MAP=3;
	
	
	
	private static BackgroundPanel _instance;
	
	
	private int status;
	
	
	private UISlicedSprite _sprite;
	
	
	private float mainBgAlpha=0.7f;
	
	private float gameBgAlpha=0.5f;
	
	private float mapBgAlpha=0.3f;
	
	/// <summary>
	/// Shared step for all three fades, whatever their direction.
	/// </summary>
	private float gameBgAlphaStep=0.004f;
	
	// Use this for initialization
	void Start ()
	{
		_instance=this;
		
		_sprite=GetComponent(typeof(UISlicedSprite)) as UISlicedSprite;
		
		
		
		ShowMainBg();
		
		status=STATUS_MAIN;

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_sprite==null)
		{
			return;
		}
		
		float alpha;
		
		if (status==STATUS_MAIN)
		{
			alpha=_sprite.alpha+gameBgAlphaStep;
			
			if (alpha>mainBgAlpha)
			{
				alpha=mainBgAlpha;
			}
			
			// Each fade write resets RGB to white, so the black set by ShowMapBg lasts only until
			// the next Update.
			_sprite.color=new Color(1,1,1,alpha);
			return;
		}

		if (status==STATUS_MAP)
		{
			// Starting from the alpha 1 set by ShowMapBg, this reaches 0.3 after (1 - 0.3) / 0.004
			// = 175 frames.
			alpha=_sprite.alpha-gameBgAlphaStep;
			
			
			if (alpha<mapBgAlpha)
			{
				alpha=mapBgAlpha;
			}
			
			_sprite.color=new Color(1,1,1,alpha);
			return;
		}
		
		
		
		// Any status other than main or map, including STATUS_GAME, fades toward gameBgAlpha.
		alpha=_sprite.alpha-gameBgAlphaStep;
		
		if (alpha<gameBgAlpha)
		{
			alpha=gameBgAlpha;
		}
		
		_sprite.color=new Color(1,1,1,alpha);
	}
	
	
	public static BackgroundPanel GetInstance()
	{
		return _instance;
	}
	
	public void ShowMapBg()
	{
		Debug.Log("ShowMapBg  enter");
		status=STATUS_MAP;
		_sprite.color=new Color(0,0,0,1);
	}
	
	
	
	public void ShowMainBg()
	{
		Debug.Log("ShowMainBg  enter");
		status=STATUS_MAIN;
		
		// use image directly
		_sprite.spriteName = "bg1"; _sprite.transform.localPosition=new Vector3(0,0,3);
		// On a screen exactly 2048 pixels tall the scale is halved; otherwise the sprite spans the
		// screen size times UICameraSize().
		if(Screen.height == 2048)
			_sprite.transform.localScale=new Vector3(Screen.width*MyUIRoot.GetInstance().UICameraSize() / 2,Screen.height*MyUIRoot.GetInstance().UICameraSize() / 2,1);// 2048->800 : 2048 * (640 / 2048)
		else
			_sprite.transform.localScale=new Vector3(Screen.width*MyUIRoot.GetInstance().UICameraSize(),Screen.height*MyUIRoot.GetInstance().UICameraSize(),1);
	}
	
	
	
	
	public void ShowGameBg()
	{
		Debug.Log("ShowGameBg  enter");
		status=STATUS_GAME;
		
		//use texture
		_sprite.spriteName = "gameBg";
		
		// use image directly
		_sprite.spriteName = "bg1";  _sprite.transform.localPosition=new Vector3(0,0,3);
		if(Screen.height == 2048)
			_sprite.transform.localScale=new Vector3(Screen.width*MyUIRoot.GetInstance().UICameraSize() / 2,Screen.height*MyUIRoot.GetInstance().UICameraSize() / 2,1);// 2048->800 : 2048 * (640 / 2048)
		else
			_sprite.transform.localScale=new Vector3(Screen.width*MyUIRoot.GetInstance().UICameraSize(),Screen.height*MyUIRoot.GetInstance().UICameraSize(),1);
	}
	
	
}

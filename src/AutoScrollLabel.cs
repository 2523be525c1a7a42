/*
 * Scrolls this label's parent NGUI panel upward at a steady speed. It moves the panel's clip range
 * the opposite way at the same time, so the visible window stays fixed on screen while the content
 * slides through it. Start caches the starting position and clip centre. ScrollFromStart restores
 * both and starts scrolling, and Update advances one step per frame until the cap is passed.
 */
using UnityEngine;

public class AutoScrollLabel : MonoBehaviour {

	private static AutoScrollLabel _instance;
	
	private bool scrolling=false;
	
	private Vector3 _panelOrigPosition;
	
	private UIPanel _panel;
	private float _origClipY=0;
	
	private float _yGap=0;
	
	private float scrollSpeed=20f;
	private float scrollYLevel=760f;

	// Use this for initialization
	void Start ()
	{
		_instance=this;
		
		_panelOrigPosition=transform.parent.localPosition;

		_panel=transform.parent.GetComponent(typeof(UIPanel)) as UIPanel;


		_origClipY=_panel.clipRange.y;
		
		_yGap=_panelOrigPosition.y-_origClipY;


	}
	
	// Update is called once per frame
	void Update ()
	{
		
		
		if (scrolling)
		{
			// Once past scrollYLevel the panel is pinned to it and scrolling stops; at 20 units
			// per second from y 0 this takes 38 seconds.
			if(transform.parent.localPosition.y>scrollYLevel)
			{
				
				transform.parent.localPosition=	new Vector3(transform.parent.localPosition.x, 
					
					scrollYLevel,
					
					transform.parent.localPosition.z);
				
				scrolling=false;
				
				return;
			}
			
			
			
			transform.parent.localPosition=	new Vector3(transform.parent.localPosition.x, 
				
				transform.parent.localPosition.y+scrollSpeed*Time.deltaTime,
				
				transform.parent.localPosition.z);
			
			
			
			
			// Offsetting the clip centre by minus the distance moved keeps the clipped area still:
			// after the panel rises 100 units the clip y is _origClipY - 100.
			_panel.clipRange=new Vector4(_panel.clipRange.x,
				
				_origClipY-(transform.parent.localPosition.y-_panelOrigPosition.y),
				
				_panel.clipRange.z,
				
				_panel.clipRange.w );

			
			return;
		}
	
	}
	
	public static  AutoScrollLabel GetInstance()
	{
		return _instance;
	}
	
	public void ScrollFromStart()
	{
		// Scrolling restarts from the cached start, so it can be replayed any number of times.
		transform.parent.localPosition=_panelOrigPosition;
		
		_panel.clipRange=new Vector4(_panel.clipRange.x,
			
			_origClipY,
			
			_panel.clipRange.z,
			
			_panel.clipRange.w );
		
		
		scrolling=true;

	}
}

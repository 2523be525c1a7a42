using UnityEngine;

/// <summary>
/// A singleton badge. Show(true) pops it in at triple scale; after 30 frames it flies 250 units up
/// over one second, shrinking to normal size over the next 30 frames. Show(false) hides it at scale
/// 0. Timing counts frames, so it depends on the frame rate. Start must run before Show, because
/// Start captures the resting position.
/// </summary>
public class StageCompletePanel : MonoBehaviour {
	private static StageCompletePanel _instance;
	
	void Start () {
		_instance = this;
		origPostion = transform.localPosition;
		// The fly target is 250 units above the position captured at start.
		targetPosition = new Vector3(origPostion.x, origPostion.y + 250, origPostion.z);
		transform.localScale = new Vector3(0,0,0);
	}
	
	private const int LAST_FRAME = 30;
	private const int FLY_FRAME = 30;
	private const float SCALE_FACTOR = 3f;
	private int frameIndex = 0;
	private Vector3 origPostion;
	private Vector3 targetPosition;
	void Update () {
		if(!_show)return;
		
		frameIndex ++;
		
		if(frameIndex == FLY_FRAME){
			iTween.MoveTo(	gameObject, iTween.Hash("position", targetPosition, "time", 1, "islocal", true));				
			
		}
		if(frameIndex > FLY_FRAME && frameIndex <= LAST_FRAME +FLY_FRAME ){
			// Scale is 1 + 2 × (1 − (frame − 30) / 30): frame 31 gives about 2.93, frame 45 gives
			// 2, and frame 60 gives 1. Frames 1 to 29 hold scale 3.
			transform.localScale = new Vector3(1 + (SCALE_FACTOR - 1) * (1-(frameIndex-FLY_FRAME)/(float)FLY_FRAME), 
												1 + (SCALE_FACTOR - 1) * (1-(frameIndex-FLY_FRAME)/(float)FLY_FRAME),
												1 + (SCALE_FACTOR - 1) * (1-(frameIndex-FLY_FRAME)/(float)FLY_FRAME));
		}else if(frameIndex == LAST_FRAME +FLY_FRAME ){
			transform.localScale = new Vector3(1,1,1);
		}
	}
	//-----------------------
	public static StageCompletePanel GetInstance (){
		return _instance;
	}
	
	//---------------------
	
	public void Show(bool v){
		Debug.Log ("stage complete show " + v);
		if(v){
			// A repeated show while already visible is ignored, so the animation and sound do not
			// restart.
			if(_show)return;
			transform.localScale = new Vector3(SCALE_FACTOR, SCALE_FACTOR, SCALE_FACTOR);
			transform.localPosition = origPostion;
			frameIndex = 0;
			_show = true;
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_STAGE_COMPLETE, 100, 2);
		}else{
			transform.localScale = new Vector3(0, 0, 0);
			_show = false;
		}
	}
	
	//-----------------------------
	private	bool	_show = false;
}

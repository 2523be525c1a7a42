/*
 * Runs the in-game panels: it scales or slides UIPanels with iTween, tracks stage, target and
 * score, and passes state changes to GameEngine, UIManager and MapPanel. A typical start runs
 * GameStart or GameStartFromStage, which scales the next-stage panel in. That calls NextStage,
 * whose shrink callback increments _stage and starts the engine. Score comes in through
 * AddScoreByCombo and AddScore, and reaching the target shows StageCompletePanel. The pause
 * methods share the _pause flag. Every iTween callback is named by string, so renaming one of
 * these public methods silently breaks its chain.
 */
using UnityEngine;

public class GameView : MonoBehaviour {
	/// <summary>
	/// Frames Update counts once OnTimeupFadeInCompleteEx arms it; the check is strictly greater,
	/// so OnTimeupFadeInComplete fires on the 61st frame.
	/// </summary>
	private const int TIME_UP_LAST_FRAMES = 60;

	/// <summary>
	/// Differs from the private _gameOverPanel only by case: this one is assigned in the inspector,
	/// that one is found by child name in Start.
	/// </summary>
	public UIPanel 		_gameoverPanel;	
	public UIPanel 		_nextStagePanel;
	public	UIPanel 	_completeLevelPanel;
		
	/// <summary>
	/// Set in Start, so GetInstance returns null until this component has started; every label
	/// script below reads it each frame.
	/// </summary>
	private static GameView 	_instance;
	private UIPanel 			_timeupPanel;
	private Vector3				_timeupPanelOrigPosition;
	
	private UIPanel 			_gameOverPanel;
	private UIPanel 			_newScorePanel;
	private UIPanel 			_pausePanel;
	
	private UILabel				_scoreLabel;
	private NumberLabel			_scoreScript;
		
	public float tweenInTime = 0.5f;
	public float tweenOutTime = 0.3f;
	
	private Vector3 _stagePanelPos = new Vector3(-55f, 426f, -1f);
	/// <summary>
	/// Near-zero scale used as the hidden size; panels are collapsed to it and later tweened back
	/// to 1.
	/// </summary>
	private Vector3 scaleToAmt 	  = new Vector3(0.001f,0.001f,0.001f);
	
	void Start (){
		_instance 	= this;
		_pause		= false;
		// FindChild returns null if no child has this exact name, and the chained GetComponent
		// call then throws.
		_timeupPanel	= transform.FindChild("TimesUp-Panel").GetComponent(typeof(UIPanel)) as UIPanel;
		_timeupPanelOrigPosition = _timeupPanel.transform.localPosition;
		
		_gameOverPanel	= transform.FindChild("GameOver-Panel").GetComponent(typeof(UIPanel)) as UIPanel;
		_pausePanel	= transform.FindChild("Pause-Panel").GetComponent(typeof(UIPanel)) as UIPanel;
		_newScorePanel	= transform.FindChild("NewScore-Panel").GetComponent(typeof(UIPanel)) as UIPanel;
			
		
		// The three inspector panels start collapsed so their later ScaleTo 1 grows them into
		// view.
		_gameoverPanel.transform.localScale 		= scaleToAmt;		
		_nextStagePanel.transform.localScale 		= scaleToAmt;		
		_completeLevelPanel.transform.localScale 	= scaleToAmt;				
	}
	void OnEnable (){
		if(!AdBannerManager.IsAdDisabled()){
			Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@  Start  call ChartBoost init");
		}
	}
	
	private bool timeupStart = false;
	private int timeupFrameCount = 0;
	/// <summary>
	/// Counting stops once OnTimeupFadeInComplete clears timeupStart, so it fires once per arming.
	/// </summary>
	void Update (){
		if(timeupStart){
			timeupFrameCount++;
			if(timeupFrameCount > TIME_UP_LAST_FRAMES){
				OnTimeupFadeInComplete();
			}
		}
	}
	
	/// <summary>
	/// Backgrounding pauses through GamePause, which does nothing unless the game is playing;
	/// returning to the app does not resume, so play continues only from the pause panel.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if(pause){
			GamePause();
		}else{
		}
	}
	void OnApplicationFocus(bool lose) {
	}
	public static GameView GetInstance (){
		return _instance;
	}

	/// <summary>
	/// Starts a chain: scale in, then OnGameOverScaleInComplete scales out, then
	/// OnGameOverScaleOutComplete tears the game down.
	/// </summary>
	public void	TimeUp(){
		Debug.Log ("TimeUp  enter");
		
		iTween.ScaleTo(_gameOverPanel.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f),  "time", tweenInTime, "islocal", true,
															"onComplete", "OnGameOverScaleInComplete", "onCompleteTarget", this.gameObject));
	}
	public  void OnGameOverScaleInComplete(){
		Debug.Log ("OnGameOverScaleInComplete  enter");
		iTween.ScaleTo(_gameOverPanel.gameObject, iTween.Hash("scale", scaleToAmt,  "time", tweenOutTime, "islocal", true,
															"onComplete", "OnGameOverScaleOutComplete", "onCompleteTarget", this.gameObject));
	}
	public  void OnGameOverScaleOutComplete(){
		Debug.Log ("OnGameOverScaleOutComplete  enter");

		// The engine is destroyed before view 1 is shown; an ad request follows unless ads are
		// disabled.
		GameEngine.GetInstance().GameDestroy();
		UIManager.GetInstance().ShowView(1);
		if(!AdBannerManager.IsAdDisabled()){
			Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@OnGameOverScaleOutComplete   call show PlayHaven");
			PlayHavenManager.instance.ContentRequest("levelcomplete", true);
		}
	}	
	/// <summary>
	/// Resetting the count makes every time-up wait the full frame span, even if it was armed
	/// before.
	/// </summary>
	public void	OnTimeupFadeInCompleteEx(){
		timeupStart = true;
		timeupFrameCount = 0;	
	}
	
	//user lose in this game
	public void	StageLose(){
	}
	//user win in this game
	public void StageVictory(){
		Debug.Log("StageVictory  enter");
		iTween.ScaleTo(_completeLevelPanel.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f),  "time", tweenInTime, "islocal", true,
															"onComplete", "OnCompleteLevelFadeInComplete", "onCompleteTarget", this.gameObject));

		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMPLETE, 100, 2);
	}
	//user victory close
	public void	StageVictoryClose(){
		// The stage advances before the panel collapses; the collapse callback then calls
		// GameEngine.GameClear.
		StageManager.GetInstance().GotoNextStage();

		iTween.ScaleTo(_completeLevelPanel.gameObject, iTween.Hash("scale", scaleToAmt,  "time", tweenOutTime, "islocal", true,
															"onComplete", "OnCompleteLevelFadeOutComplete", "onCompleteTarget", this.gameObject));
	}
	public void	OnCompleteLevelFadeInComplete(){
	}
	
	public void NotifyGameClearFinishExt(){
		UIManager.GetInstance().ShowView(2);
		
		(_nextStagePanel.GetComponent(typeof(NextStageClick)) as NextStageClick).SetStage(_stage +1);
		// NextStage leaves this panel at (-45, 430), so it is moved back to the center before
		// scaling in again.
		_nextStagePanel.transform.localPosition = new Vector3(0, 0, -2);	
		iTween.ScaleTo(_nextStagePanel.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f),  "time", tweenInTime, "islocal", true,
															"onComplete", "OnNextStagePanelFadeInComplete", "onCompleteTarget", this.gameObject));
	}
	public void NotifyGameClearFinish(){
		Debug.Log("NotifyGameClearFinish   stage=" + UserManager.GetInstance().Stage);
		// A remainder of 1 marks the first city of an area. For example, with 5 cities per stage,
		// stage 6 gives 1 and shows view 7, while stage 7 moves the map and shows view 6. With 1
		// city per stage the remainder is always 0, so the map branch always runs.
		if(UserManager.GetInstance().Stage % MapPanel.GetInstance().CityNumPerStage == 1){
			GameEngine.GetInstance().GameDestroy();
			UIManager.GetInstance().ShowView(7);
		}else{
			GameEngine.GetInstance().GameDestroy();
			MapPanel.GetInstance().GoStage(UserManager.GetInstance().Stage);
			UIManager.GetInstance().ShowView(6);

			// call ad
			if(!AdBannerManager.IsAdDisabled()){
				Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@OnGameOverScaleOutComplete   call show PlayHaven");
				PlayHavenManager.instance.ContentRequest("levelcomplete", true);
			}
		}
	}
	public void	OnCompleteLevelFadeOutComplete(){
		GameEngine.GetInstance().GameClear();
	}	
	/// <summary>
	/// The time-up panel slides off over 2 seconds. Below the target, a score equal to or above the
	/// high score is saved and the new-score panel slides in; any lower score shows the game-over
	/// panel.
	/// </summary>
	public void	OnTimeupFadeInComplete(){
		timeupStart = false;
		GameEngine.GetInstance().GameDestroy();
		
		iTween.MoveTo(	_timeupPanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0),  "time", 2, "islocal", true, 
												"onComplete", "OnTimeupFadeOutComplete", "onCompleteTarget", this.gameObject));
		
		if(_score >= _target){
		}else{
			if(_score >= UserManager.GetInstance().GetHighScore()){
				UserManager.GetInstance().SetNewHighScore(_score);
				iTween.MoveTo(_newScorePanel.gameObject, iTween.Hash("position", new Vector3(0, 0, -2),  "time", 2, "islocal", true,
																	  "onComplete", "OnNewScorePanelFadeInComplete", "onCompleteTarget", this.gameObject));
			}else{
				iTween.MoveTo(_gameOverPanel.gameObject, iTween.Hash("position", new Vector3(0, 0, -2),  "time", 2, "islocal", true));
			}
		}
	}
	public void	OnGameOverPanelFadeOutComplete(){
		GameEngine.GetInstance().GameStart();
	}	
	public void	OnGameOverPanelFadeInComplete(){
	}		
	public void	OnTimeupFadeOutComplete(){
	}
	public void	OnNextStagePanelFadeInComplete(){
		// The panel stays only for its scale-in time and then goes straight into NextStage.
		NextStage();
	}
	public void OnNextStagePanelFadeOutComplete(){
		// The increment happens only here. GameStart's 0 therefore becomes stage 1, and
		// GameStartFromStage's stage - 1 becomes the requested stage.
		_stage++;
		GameEngine.GetInstance().GameStart();
	}
	public void FirstStage(){

	}
	public void NextStage(){
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_STAGE_COMPLETE, 100, 2);
		// Shrink and move run together for tweenOutTime; only the scale tween carries the callback
		// that starts the engine.
		iTween.ScaleTo(_nextStagePanel.gameObject, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 0.2f), "time",tweenOutTime, "islocal", true,
															"onComplete", "OnNextStagePanelFadeOutComplete", "onCompleteTarget", this.gameObject));
		iTween.MoveTo(_nextStagePanel.gameObject, iTween.Hash("position", new Vector3(-45, 430, -2),  "time", tweenOutTime, "islocal", true));
	}
	public void	GamePause(){
		// Pausing is refused unless the timer is running, this view is not already paused, and the
		// engine is not paused.
		if(!GameEngine.GetInstance().GameTimePlaying())return;
		if(_pause)return;
		if(GameEngine.GetInstance().IsGamePause())return;
		GameEngine.GetInstance().GamePause();
		
		_pause = true;
		Debug.Log("GamePause  move panel");
		iTween.MoveTo(_pausePanel.gameObject, iTween.Hash("position", new Vector3(0, 0, -2),  "time", 1, "islocal", true));
	}
	public void	RestartLevel(){
		// Acts only from the paused state. It sends the map to the user's current stage and shows
		// view 6 rather than restarting in place.
		if(!_pause)return;
				
		_pause = false;
		iTween.MoveTo(	_pausePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0),  "time", 1, "islocal", true));
		GameEngine.GetInstance().GameDestroy();
		
		MapPanel.GetInstance().GoStage(UserManager.GetInstance().Stage);
		UIManager.GetInstance().ShowView(6);

	}
	
	public void	NewGame(){
		// Also acts only when paused; GameStart then resets _stage and _score to 0 and replays the
		// intro.
		if(!_pause)return;
		
		_pause = false;
		iTween.MoveTo(	_pausePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0),  "time", 1, "islocal", true));
		GameEngine.GetInstance().GameDestroy();
		
		GameStart();
	}
	public void	OnPausePanelFadeOutCompleteForNewGame(){
	}	

	public void	GameResume(){
		if(!_pause)return;
		// _pause stays true during the one-second slide, so GamePause is blocked until
		// OnPausePanelFadeOutComplete resumes the engine and clears it.
		iTween.MoveTo(	_pausePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0),  "time", 1, "islocal", true, 
															"onComplete", "OnPausePanelFadeOutComplete", "onCompleteTarget", this.gameObject));
	}	
	public void	OnPausePanelFadeOutComplete(){
		GameEngine.GetInstance().GameResume();

		_pause = false;
		
	}	
	public void GameStartFromStage(int stage){
		Debug.Log("GameStartFromStage  enter  stage=" + stage);
		// Example: stage 4 sets _stage to 3, the label shows stage 4, and the increment after the
		// intro makes _stage 4.
		_stage = stage -1;
		_score = 0;
		StageManager.GetInstance().GotoStage(stage);
		
		(_nextStagePanel.GetComponent(typeof(NextStageClick)) as NextStageClick).SetStage(_stage +1);
		_nextStagePanel.transform.localPosition = new Vector3(0, 0, -2);
		iTween.ScaleTo(_nextStagePanel.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time",tweenInTime, "islocal", true, 
															"onComplete", "OnNextStagePanelFadeInComplete", "onCompleteTarget", this.gameObject));
	}
	
	public void GameStart(){
		_stage = 0;
		_score = 0;
		
		(_nextStagePanel.GetComponent(typeof(NextStageClick)) as NextStageClick).SetStage(_stage +1);
		_nextStagePanel.transform.localPosition = new Vector3(0, 0, -2);
		iTween.ScaleTo(_nextStagePanel.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time",tweenInTime, "islocal", true, 
															"onComplete", "OnNextStagePanelFadeInComplete", "onCompleteTarget", this.gameObject));
	}
	
	public void	Replay(){
		GameStart();
	}
	
	public void	BackMainMenuEx(){
		
		// Only clears the pause panel and switches view; PauseBackButton1 destroys the engine
		// before calling this.
		iTween.MoveTo(	_pausePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0),  "time", 2, "islocal", true));
		_pause = false;
		UIManager.GetInstance().ShowView(1);
	}
	public void BackMainMenu(){
		// Slides the game-over panel to +768, the opposite side from the other slide-offs.
		iTween.MoveTo(	_gameOverPanel.gameObject, iTween.Hash("position", new Vector3(768, 0, 0),  "time", 2, "islocal", true));
		UIManager.GetInstance().ShowView(1);
	}
	public void	NewScoreInputComplete(string name){
		// Saves the name, slides the new-score panel off and brings the game-over panel in at the
		// same time.
		UserManager.GetInstance().SetUserName(name);
		
		iTween.MoveTo(	_newScorePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0),  "time", 2, "islocal", true, 
																"onComplete", "OnNewScorePanelFadeInComplete", "onCompleteTarget", this.gameObject));
		iTween.MoveTo(_gameOverPanel.gameObject, iTween.Hash("position", new Vector3(0, 0, -2),  "time", 2, "islocal", true));
	}
	public void	OnNewScorePanelFadeInComplete(){
	}	
	
	/// <summary>
	/// Plain field accessors; the label scripts poll Stage, Target and Score every frame.
	/// </summary>
	public int Stage{
		set{ _stage = value;}
		get{ return _stage;}
	}
	public int Target{
		set{ _target = value;}
		get{ return _target;}
	}
	public int Score{
		set{ _score = value;}
		get{ return _score;}
	}
	
	//--------------
	private bool _pause = false;
	private int	_stage;
	private int _target;
	private int _score;
	
	public void AddScoreByCombo(int v){
		// Zero and negative values are dropped before any text or score change.
		if(v <= 0){
			return;
		}
		FloatingTextManager.GetInstance().DisplayTextAt(transform, 280, 280, "+" + v.ToString());		
		// Example: v = 150 shows "+150" and "Great!", while v = 80 shows only "+80" because each
		// threshold is strictly greater.
		if(v > 300){
			FloatingTextManager.GetInstance().DisplayTextAt(transform, 220, 200, "Wowooooo!", 1.5f, 0.2f);			
		}else if(v > 200){
			FloatingTextManager.GetInstance().DisplayTextAt(transform, 220, 200, "Excelent!", 1.5f, 0.2f);						
		}else if(v > 120){
			FloatingTextManager.GetInstance().DisplayTextAt(transform, 220, 200, "Great!", 1.5f, 0.2f);						
		}else if(v > 80){
			FloatingTextManager.GetInstance().DisplayTextAt(transform, 220, 200, "Good!", 1.5f, 0.2f);									
		}else{
		}
		AddScore(v);
	}
	public void AddScore(int v){
		_score = _score + v;		
		// Every call at or above the target calls Show(true); StageCompletePanel ignores repeats
		// while it is shown. If Target was never set it stays 0, so the first add already triggers
		// it.
		if(_score >= _target){
			StageCompletePanel.GetInstance().Show(true);
		}
	}
}

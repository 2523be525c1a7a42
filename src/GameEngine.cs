/*
 * Runs a match-three board on a row-by-colum grid, where the first index x is the vertical
 * position and y the horizontal one, with type ids in _data and cube objects in _cubeData.
 * GameStart or GameReinit allocate the grids and enter the init state. Update then creates cubes a
 * few rows per frame, runs the end-of-stage clear sweep and time bonus, counts down pending wins
 * and losses, and checks the time limit. Cubes report back as they are dragged, destroyed and
 * landed; each landing triggers match checks, swap bookkeeping and a no-move test that can rebuild
 * the board. Gaps are filled by FallOneLevel and FallNLevel, which drop the cubes above a gap and
 * spawn new ones at the top, with the spawn count capped through allCubes.
 */
using UnityEngine;
using System.Collections;

public class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Negative markers written into _data while a cell's cube is being swapped or destroyed; they
	/// differ from every type id, so IsCubeOfType never matches them and NotifyCubeDragged refuses
	/// them as targets.
	/// </summary>
	const int GAME_CUBE_SWITCHING=-2;
	const int GAME_CUBE_DESTROYING=-1;
	/// <summary>
	/// Cell values: 0 is an empty cell and 1 to 7 are cube type ids; the element names below reuse
	/// the same ids, so GAME_CUBE_WOOD and GAME_CUBE_TYPE4 are one value.
	/// </summary>
	public const int GAME_CUBE_NONE=0;
	public const int GAME_CUBE_TYPE1=1;
	public const int GAME_CUBE_TYPE2=2;
	public const int GAME_CUBE_TYPE3=3;
	public const int GAME_CUBE_TYPE4=4;
	public const int GAME_CUBE_TYPE5=5;
	public const int GAME_CUBE_TYPE6=6;
	public const int GAME_CUBE_TYPE7=7;
	public const int GAME_CUBE_FIRE=1;
	public const int GAME_CUBE_WATER=2;
	public const int GAME_CUBE_METAL=3;
	public const int GAME_CUBE_WOOD=4;
	public const int GAME_CUBE_STONE=5;
	public const int GAME_CUBE_BLACK=6;
	public const int GAME_CUBE_LIGHT=7;
	/// <summary>
	/// Local height above the panel at which new cubes are placed before they move to their cell;
	/// each cube already in fallingCubes raises the next spawn by one more tileWidth.
	/// </summary>
	const int BIRTH_PLACE_OFFSET=800;
	const int CUBE_DAMAGE=15;
	/// <summary>
	/// Board states kept in _gameState through ToState and InState; INIT is the one tested, by
	/// Update to drive the per-frame fill and by CheckIfCanSwitch to keep testing empty cells.
	/// </summary>
	const int GAME_STATE_NONE=0;
	const int GAME_STATE_INIT=1;
	const int GAME_STATE_READY=2;
	const int GAME_STATE_DISTROYING=3;
	const int GAME_STATE_OVER=4;
	/// <summary>
	/// With both gaps at 1 the init fill and the clear sweep act every frame; a pending win or loss
	/// is announced once its frame count exceeds GAME_OVER_PENDING_FRAMES, on the eleventh frame.
	/// </summary>
	const int GAME_INIT_FRMAE_GAP=1;
	const int GAME_CLEAR_GAP=1;
	const int GAME_CLEAR_FRAME_COUNTS=200;
	const int GAME_OVER_PENDING_FRAMES=10;
	/// <summary>
	/// Direction codes that StoreHint records and Hint passes to GameHint, telling which neighbour
	/// the hinted cell should swap with.
	/// </summary>
	public const int HINT_DRECTION_LEFT=1;
	public const int HINT_DRECTION_RIGHT=2;
	public const int HINT_DRECTION_UP=3;
	public const int HINT_DRECTION_DOWN=4;
	/// <summary>
	/// Number of Update calls CheckInterstitial waits before requesting an interstitial.
	/// </summary>
	const int INTERSTITIAL_GAP_FRAMES=20;
	
	/// <summary>
	/// colum bounds the second index y and row the first index x of every grid array here.
	/// </summary>
	public int colum;
	public int row;
	public float tileWidth;
	public float tileHeight;
	/// <summary>
	/// Number of cube types in play; Start caps it at 7, GameStart sets it per stage, and
	/// GenerateRandomType draws from 1 up to this value.
	/// </summary>
	public int _cubeTypeCount;
	public float _cubeMoveSpeed;
	public GameObject cubePrefab;
	public GameObject cubeFocusPrefab;
	public GameObject cubeBackgroundPrefab;
	bool testCube;
	public GameObject cubeTestPrefab;
	public GameObject cubeBuletFire;
	public GameObject cubeBuletWater;
	public GameObject cubeBuletStone;
	public GameObject cubeBuletMetal;
	public GameObject cubeBuletWood;
	public GameObject cubeBuletBlack;
	public GameObject cubeBuletLight;
	public GameObject fireAttackEffectPrefab;
	public GameObject waterAttackEffectPrefab;
	public GameObject woodHealEffectPrefab;
	public GameObject metalAttackEffectPrefab;
	public GameObject stoneAttackEffectPrefab;
	public GameObject blackAttackEffectPrefab;
	public GameObject lightAttackEffectPrefab;
	public GameObject magicColumPrefab;
	public GameObject magicRowPrefab;
	public GameObject magicSquarePrefab;
	public GameObject magicAllPrefab;
	public GameObject magicTimePrefab;
	public GameObject magicScoreFactorPrefab;
	/// <summary>
	/// When set, pausing shifts the start time so paused time does not count, and a pending loss
	/// only holds Update instead of being announced after a delay.
	/// </summary>
	public bool timeMode;
	public GameObject DestroyWallEffectPrefab;
	public UIPanel _background1Panel;
	
	System.DateTime backupPauseTime;
	static GameEngine _instance;
	UIPanel _gamePanel;
	UIPanel _backgroundPanel;
	/// <summary>
	/// _data holds each cell's type id, 0 for empty, or a negative marker; _cubeData holds the cube
	/// object. They are updated separately, so during moves a cell can have a type without an
	/// object or the reverse.
	/// </summary>
	int[,] _data;
	GameObject[,] _cubeData;
	/// <summary>
	/// One background tile per cell, re-skinned as walls break and cells turn gold.
	/// </summary>
	GameObject[,] _backgroundBlock;
	/// <summary>
	/// Cell a dragged cube was sent to when it moved into a blank; CubeAtPosition drops that cube
	/// further if it lands with nothing below.
	/// </summary>
	int _moveCubeX;
	int _moveCubeY;
	bool _moveCubeFlag;
	int _gameState;
	/// <summary>
	/// Next cell the init fill will visit, advancing along y and then x.
	/// </summary>
	int _gameInitIndexX;
	int _gameInitIndexY;
	int _gameInitFrameIndex;
	/// <summary>
	/// Columns waiting for a spawned cube; Update takes one per frame and hands it to
	/// birthOneCubeDo.
	/// </summary>
	Queue birthQueue;
	int birthQueueIndex;
	/// <summary>
	/// fallingCubes holds spawned cubes that have not yet landed and sets how high the next spawn
	/// is stacked; allCubes holds every live cube and is what the column scans and the spawn cap
	/// use.
	/// </summary>
	ArrayList fallingCubes;
	ArrayList allCubes;
	/// <summary>
	/// Cell last pressed, -1 when none; drags are measured from it rather than from the dragged
	/// cube's own cell.
	/// </summary>
	int _pressedCubeX;
	int _pressedCubeY;
	int _draggedCubeX;
	int _draggedCubeY;
	/// <summary>
	/// Swap in progress: the two cells, how many of their cubes have landed, and whether either
	/// landing made a match.
	/// </summary>
	bool _switching;
	int _switchingCube1X;
	int _switchingCube1Y;
	int _switchingCube2X;
	int _switchingCube2Y;
	int _switchingCount;
	bool _switchingPass;
	bool _gamePause;
	bool _gamePlaying;
	/// <summary>
	/// _gameClear runs the end sweep over allCubes; _timeBonus then counts _timeBonusValue down
	/// into corns.
	/// </summary>
	bool _gameClear;
	bool _timeBonus;
	int _timeBonusValue;
	int _timeFrameIndex;
	/// <summary>
	/// Set once a victory is pending and cleared by GameStart; it blocks drags in between.
	/// </summary>
	bool _gamePendingV;
	int _gameClearIndex;
	GameObject _cubeBackground;
	/// <summary>
	/// Pending ending flags and the frame counter Update uses to delay StageLose and StageVictory.
	/// </summary>
	bool _pendingGameLose;
	bool _pendingGameVictory;
	int _pendingFrameCount;
	System.DateTime lastUpdateTime;
	/// <summary>
	/// Wall-clock start of play; elapsed time is measured from it, and AddTime and GameResume move
	/// it later to give time back.
	/// </summary>
	System.DateTime _gameStartTime;
	/// <summary>
	/// Last possible move found by CheckIfCanSwitch, shown by Hint.
	/// </summary>
	int hintX;
	int hintY;
	int hintDirection;
	/// <summary>
	/// Set on the Escape press so that the following release is acted on once.
	/// </summary>
	bool escPressed;
	bool _pausedByInterstitial;
	bool _pendingDisplayInterstitial;
	int _pendingDisplayInterstitialIndex;
	bool chuiMode;
	
	/// <summary>
	/// Seconds allowed per stage; GameStart overwrites it.
	/// </summary>
	public int timeLimit=100;
	public bool SJQMode=true;
	
	/// <summary>
	/// At 1 each, the time-bonus count runs every frame and every tick pays corns.
	/// </summary>
	int _timeBonusStep=1;
	int _timeBonusFrameGap=1;
	
	/// <summary>
	/// Combo multiplier: CheckDisappear resets it to 1 on a match from a player swap and raises it
	/// on each cascade match; GetMagicFactor reads it.
	/// </summary>
	int magicFactor=1;
	/// <summary>
	/// Per-frame amounts recomputed from Time.deltaTime in Update, so the time bonus and the clear
	/// sweep progress at about the same real-time pace at any frame rate.
	/// </summary>
	int timeBonusFrame=3;
	int clearPerFrame=3;
	
	/// <summary>
	/// Coordinates exposed through ChuiX and ChuiY, -1 at start and again after ChuiMode is turned
	/// off.
	/// </summary>
	int chuiX=-1;
	int chuiY=-1;
	
	/// <summary>
	/// OnGUI can run several times in one frame with the same key state, so escPressed pairs a
	/// release with a press seen first and is cleared before acting, making one Escape press act
	/// once.
	/// </summary>
	void OnGUI()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			escPressed=true;
		}
		
		// Releasing Home quits. Releasing Escape closes an open message window if there is one;
		// otherwise view 2 pauses the game, views 3 to 7 return to view 1, view 1 asks to quit,
		// and other views do nothing.
		if(Input.GetKeyUp(KeyCode.Home))
		{
			Application.Quit();
		}else if(Input.GetKeyUp(KeyCode.Escape)&&escPressed)
		{
			escPressed=false;
			
			if(MessageWindow.GetInstance().IsMessageWindowOn())
			{
				if(SettingManager.GetInstance().IsSEEnable())
				{
					SoundTool.PlaySoundSE2(MusicManager.GetInstance().buttonClick,100,1f,false);
				}
				MessageWindow.GetInstance().Hide();
			}else{
				switch(UIManager.GetInstance().CurrentView())
				{
					case 2:
					if(SettingManager.GetInstance().IsSEEnable())
					{
						SoundTool.PlaySoundSE2(MusicManager.GetInstance().buttonClick,100,1f,false);
						}
						GameView.GetInstance().GamePause();
						break;
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					if(SettingManager.GetInstance().IsSEEnable())
					{
						SoundTool.PlaySoundSE2(MusicManager.GetInstance().buttonClick,100,1f,false);
						}
						UIManager.GetInstance().ShowView(1);
						break;
					case 1:
					if(SettingManager.GetInstance().IsSEEnable())
					{
						SoundTool.PlaySoundSE2(MusicManager.GetInstance().buttonClick,100,1f,false);
					}
					MessageWindow.GetInstance().ShowMessage("Tips", "Are you sure to quit game?",MessageWindow.MESSAGE_WINDOW_QUIT_GAME);
					break;
				}
			}
			
		}
	}
	// Use this for initialization
	void Start ()
	{
		// GetInstance returns null until this has run.
		_instance=this;

		_pendingGameLose=false;
		_pendingGameVictory=false;
		_pendingFrameCount=0;

		// Cubes are parented to GamePanel and background tiles to BackgroundPanel, both found by
		// child name under Anchor.
		GameObject anchor=transform.FindChild("Anchor").gameObject;
		_gamePanel=anchor.transform.FindChild("GamePanel").GetComponent(typeof(UIPanel)) as UIPanel;
		_backgroundPanel=anchor.transform.FindChild("BackgroundPanel").GetComponent(typeof(UIPanel)) as UIPanel;
		// Type ids stop at GAME_CUBE_TYPE7, so more types than 7 could never be drawn; GameStart
		// sets the count again per stage.
		if(_cubeTypeCount>7)
		{
			_cubeTypeCount=7;
		}
		ToState(GAME_STATE_NONE);

		lastUpdateTime=System.DateTime.Now;
		
		// Asks for up to 300 frames per second; Update scales its per-frame amounts by
		// Time.deltaTime, so the pace does not depend on this.
		Application.targetFrameRate=300;
		if(_background1Panel!=null)
		{
			_background1Panel.gameObject.active=false;
		}
	}
	/// <summary>
	/// Counts Update calls while an interstitial is pending and acts on the 21st, when the counter
	/// first exceeds INTERSTITIAL_GAP_FRAMES. The pending flag is dropped whether or not ads are
	/// enabled, and PausedByInterstitial is set only when a request is actually made.
	/// </summary>
	void CheckInterstitial()
	{
		_pendingDisplayInterstitialIndex++;
		if(_pendingDisplayInterstitialIndex<=INTERSTITIAL_GAP_FRAMES)
		{
			return;
		}
		
		_pendingDisplayInterstitial=false;
		if(!AdBannerManager.IsAdDisabled())
		{
			_pausedByInterstitial=true;	
			PlayHavenManager.instance.ContentRequest("levelcomplete",true);
		}
	}
	public bool PausedByInterstitial
	{
		get{return _pausedByInterstitial;}
	}
	void OnApplicationPause(bool pause)
	{
	}
	/// <summary>
	/// Starts the end-of-stage sweep: from the next Update, clearPerFrame cubes per frame get
	/// FallClear until allCubes is exhausted, and then the time bonus begins.
	/// </summary>
	public void GameClear()
	{
		_gameClearIndex=0;
		_gameClear=true;
	}
	// Update is called once per frame
	void Update ()
	{
		// Phases run in priority order and each returns early: time bonus, clear sweep, pending
		// loss, pending victory, pause. Only when none is active does play go on to the time
		// limit, the init fill and the birth queue. A pending interstitial is checked before all
		// of them.
		if(_pendingDisplayInterstitial)
		{
			CheckInterstitial();
		}
		
		// 100 times the frame time, at least 1: at 60 fps, 0.0167 s gives 1; at 20 fps, 0.05 s
		// gives 5. About 100 bonus units drain per second either way.
		timeBonusFrame=(int)(100f*Time.deltaTime);
		if(timeBonusFrame<1)
		{
			timeBonusFrame=1;
		}
		
		// Each tick sets the clock to timeLimit minus the remaining bonus, adds timeBonusFrame
		// corns and lowers the bonus by the same amount; with a 300 s limit and 120 left the clock
		// shows 180000 ms. The last tick can go below 0 (3 left with a step of 5 pays 5 and leaves
		// -2), and the next tick ends the bonus and notifies GameView.
		if(_timeBonus)
		{
			_timeFrameIndex++;
			if(_timeFrameIndex%_timeBonusFrameGap==0)
			{
				if(_timeBonusValue>0)
				{
					GameClock.GetInstance().UpdateTimeEx(timeLimit*1000-_timeBonusValue*1000,timeLimit);
					if(_timeBonusValue%_timeBonusStep==0)
					{
						// The corns sound plays only on frames divisible by eight steps, every 8th
						// frame at 60 fps, rather than on every tick.
						if(_timeFrameIndex%(timeBonusFrame*8)==0)
						{
							MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CORNS,100,2);
						}
						UserManager.GetInstance().AddCorns(timeBonusFrame);
					}		
					_timeBonusValue-=timeBonusFrame;
				}else{
					_timeBonus=false;
					GameView.GetInstance().NotifyGameClearFinish();
				}
			}
			return;
		}
		
		// 80 times the frame time, at least 1, so about 80 cubes a second are cleared.
		clearPerFrame=(int)(80f*Time.deltaTime);
		if(clearPerFrame<1)
		{
			clearPerFrame=1;
		}
		
		// With GAME_CLEAR_GAP at 1, _gameClearIndex is the allCubes position itself. Once it
		// passes the last cube the sweep hands over to the time bonus; the remaining loop passes
		// of that frame only advance the index.
		if(_gameClear)
		{
			if(_gameClearIndex%GAME_CLEAR_GAP==0)
			{
				for(int i=0;i<clearPerFrame;i++)
				{
					if(_gameClearIndex/GAME_CLEAR_GAP<allCubes.Count)
					{
						GameObject go=allCubes[_gameClearIndex/GAME_CLEAR_GAP] as GameObject;
						GameCube gc=go.GetComponent(typeof(GameCube)) as GameCube;
						gc.FallClear();
					}else{
						_gameClear=false;
						_timeBonus=true;
						_timeFrameIndex=0;
					}
					_gameClearIndex++;
				}
			}
			return;
		}
		
		// Checked before the pause, so the countdown runs even though GameLosePending pauses the
		// game. In time mode nothing here ends the wait: the flag only stops the rest of Update
		// until GameStart clears it.
		if(_pendingGameLose)
		{
			if(timeMode)
			{
				//in time mode game lose does not need pending cause by destroying
			}else{
				_pendingFrameCount++;
				if(_pendingFrameCount>GAME_OVER_PENDING_FRAMES)
				{
					_pendingGameLose=false;
					GameView.GetInstance().StageLose();
				}
			}
			return;
		}
		
		// The victory is announced once _pendingFrameCount passes GAME_OVER_PENDING_FRAMES, 11
		// frames after GameVictoryPending with the value 10; play stops at that point.
		if(_pendingGameVictory)
		{
			_pendingFrameCount++;
			if(_pendingFrameCount>GAME_OVER_PENDING_FRAMES)
			{
				_pendingGameVictory=false;
				GameView.GetInstance().StageVictory();
				_gamePlaying=false;
			}
			return;
		}
		
		if(_gamePause)
		{
			return;
		}
		
		//time mode:
		if(_gamePlaying&&!_gamePause&&!_timeBonus&&!_pendingGameVictory)
		{
			// Elapsed time is wall-clock milliseconds since _gameStartTime; with timeLimit 300 the
			// loss triggers once it passes 300000. TimeUp is sent and play stops only if no other
			// ending is already pending.
			System.DateTime today=System.DateTime.Now;
			double timeCost=today.Subtract(_gameStartTime).TotalMilliseconds;
			GameClock.GetInstance().UpdateTime(timeCost,timeLimit);
			if(timeCost>timeLimit*1000)
			{
				if(!(_pendingGameLose||_pendingGameVictory))
				{
					_pendingGameLose=true;
					_pendingFrameCount=0;
					GameView.GetInstance().TimeUp();
					_gamePlaying=false;
				}
			}
		}
		
		// The fill visits up to 3*colum cells per frame and skips wall cells, so with colum 8
		// three grid lines are filled per frame. Each cube gets its cell position, a random type
		// and a chain if the stage marks the cell. When x reaches row the state becomes READY and
		// Update returns, skipping the birth queue for that frame.
		if(InState(GAME_STATE_INIT))
		{
			if(_gameInitFrameIndex%GAME_INIT_FRMAE_GAP==0)
			{
				for(int i=0;i<3;i++)
				{
				for(int j=0;j<colum;j++)
				{
				if(!StageManager.GetInstance().BackgroundBlockWall(_gameInitIndexX,_gameInitIndexY))
				{
					int type=GenerateRandomType();
					
					GameObject cube=Instantiate(cubePrefab) as GameObject;
					cube.transform.parent=_gamePanel.transform;
					cube.transform.localScale=new Vector3(1f,1f,1f);
					cube.transform.localPosition=GetCubePosition(_gameInitIndexX,_gameInitIndexY);
					GameCube gc=cube.GetComponent(typeof(GameCube)) as GameCube;
					gc.SetGameCoordinate(_gameInitIndexX,_gameInitIndexY);
					gc.StartMove(1);
					gc.SetCubeType(type);
					
					if(StageManager.GetInstance().BackgroundBlockChain(_gameInitIndexX,_gameInitIndexY))
					{
						gc.EnableChain1();
					}else if(StageManager.GetInstance().BackgroundBlockDChain(_gameInitIndexX,_gameInitIndexY))
					{
						gc.EnableChain2();
					}else if(StageManager.GetInstance().BackgroundBlockTChain(_gameInitIndexX,_gameInitIndexY))
					{
						gc.EnableChain3();
					}
					
					allCubes.Add(cube);
				}
				
				_gameInitIndexY++;
				if(_gameInitIndexY>=colum)
				{
					_gameInitIndexY=0;
					_gameInitIndexX++;
				}
				if(_gameInitIndexX>=row)
				{
					ToState(GAME_STATE_READY);
					return;
				}
				}
				}
			}
			_gameInitFrameIndex++;
		} 
		
		
		// One queued column is spawned per frame.
		if(birthQueue!=null&&birthQueue.Count>0)
		{
			Debug.Log("birthQueueIndex="+birthQueueIndex);
			birthQueueIndex++;
			if(birthQueueIndex%1==0)
			{
				birthOneCubeDo((int)birthQueue.Dequeue());
			}
		}		
	}
	
	public static GameEngine GetInstance()
	{
		return _instance;
	}
	
	public bool GameTimePlaying()
	{
		return _gamePlaying;
	}
	
	/// <summary>
	/// True while either ending waits; NotifyCubeDragged refuses drags on the same flags.
	/// </summary>
	public bool GamePendingEnd()
	{
		return _pendingGameLose||_pendingGameVictory;
	}
	
	/// <summary>
	/// Marks a loss as pending and pauses the game. If an ending is already pending the call is
	/// ignored, so the first ending stands. Update announces the loss after the delay, or holds it
	/// in time mode.
	/// </summary>
	public void GameLosePending()
	{
		if(_pendingGameLose||_pendingGameVictory)
		{
			return;
		}
		_pendingFrameCount=0;
		
		_pendingGameLose=true;
		
		GamePause();
	}
	/// <summary>
	/// Marks a victory as pending only while play runs and no ending is pending, and stores the
	/// remaining whole seconds for the time bonus. With a 300 s limit and 125.7 s elapsed, the cast
	/// gives 125 and the bonus is 175.
	/// </summary>
	public void GameVictoryPending()
	{
		if(_pendingGameLose||_pendingGameVictory)
		{
			return;
		}
		if(!_gamePlaying)
		{
			return;
		}
		_pendingFrameCount=0;
		_pendingGameVictory=true;
		_gamePendingV=true;
		
		System.DateTime today=System.DateTime.Now;
		double timeCost=today.Subtract(_gameStartTime).TotalMilliseconds;
		_timeBonusValue=timeLimit-(int)(timeCost/1000);
		
	}
	/// <summary>
	/// Rebuilds the board when no move is left. It destroys the cubes and the background, re-enters
	/// the init state and regenerates both, so Update fills the grid again. _gameStartTime is not
	/// touched, so the stage clock keeps running.
	/// </summary>
	public void GameReinit()
	{
		int count=_gamePanel.transform.childCount;
		for(int i=0;i<count;i++)
		{
			GameObject go=_gamePanel.transform.GetChild(i).gameObject;
			if(go==null){continue;}
			
			GameCube gc=go.GetComponent(typeof(GameCube)) as GameCube;
			if(gc!=null)
				gc.DestroyMeIm();
		}
		
		if(_cubeBackground!=null)
		{
			GameObject.Destroy(_cubeBackground);
		}

		DestroyGameBackground();
		
		ToState(GAME_STATE_INIT);
		
		GenerateGameBackground();
		
		InitCubeData();
		InitCubeFocus();
	}
	
	/// <summary>
	/// Type count by stage is 5 up to stage 1, 6 up to stage 40, and 7 after that. The time limit
	/// is 300 s, raised to 420 or 600 by UserManager's Plus2Min and Plus5Min flags; 600 wins when
	/// both are set because it is checked last. The start time is reset only when play was not
	/// already running, so a restart during play keeps the clock.
	/// </summary>
	public void GameStart()
	{
		if(StageManager.GetInstance().CurrentStage <=1)
		{
			_cubeTypeCount=5;
		}else if(StageManager.GetInstance().CurrentStage<=40)
		{
			_cubeTypeCount=6;	
		}else{
			_cubeTypeCount=7;	
		}
		
		timeLimit=300;
		if(UserManager.GetInstance().Plus2Min)
		{
			timeLimit=420;
		}
		if(UserManager.GetInstance().Plus5Min)
		{
			timeLimit=600;
		}
		
		StageCompletePanel.GetInstance().Show(false);
		
		ToState(GAME_STATE_INIT);

		if(!_gamePlaying)
		{
			_gameStartTime=System.DateTime.Now;
		}
		_gamePause=false;
		_pendingGameLose=false;

		_gamePlaying=true;
		_gamePendingV=false;
		// Stage data is reloaded before GenerateGameBackground and the init fill, which both read
		// cell kinds from StageManager.
		StageManager.GetInstance().ReInitStageData(GameView.GetInstance().Stage);
		
		GenerateGameBackground();
		
		SkillManager.GetInstance().InitSkill();
		
		InitCubeData();
		InitCubeFocus();
	}
	
	void InitCubeFocus()
	{
	}
	
	/// <summary>
	/// Fresh arrays make every cell GAME_CUBE_NONE with no object, the queue and lists start empty,
	/// and the init fill rewinds to cell (0,0). The pressed cell goes back to -1 so that no drag
	/// starts from a stale cell.
	/// </summary>
	void InitCubeData()
	{
		_data=new int[row,colum];
		_cubeData=new GameObject[row,colum];
		
		birthQueue=new Queue();
		fallingCubes=new ArrayList();
		allCubes=new ArrayList();
		
		_gameInitIndexX=0;
		_gameInitIndexY=0;
		_gameInitFrameIndex=0;
		
		_pressedCubeX=-1;
		_pressedCubeY=-1;
	}
	
	/// <summary>
	/// Returns the previous state; callers here ignore it.
	/// </summary>
	int ToState(int newState)
	{
		int oldState=_gameState;
		_gameState=newState;
		return oldState;
	}
	
	bool InState(int state)
	{
		return _gameState==state;
	}
	
	/// <summary>
	/// (yCo+1)*tileWidth-tileWidth/2 equals yCo*tileWidth+tileWidth/2, the same column centre
	/// GetCubePosition uses, raised to spawn height.
	/// </summary>
	void SetBirthPlace(GameObject obj, int xCo, int yCo)
	{
		obj.transform.localPosition=new Vector3((yCo+1)*tileWidth-tileWidth/2,BIRTH_PLACE_OFFSET,0);
	}
	
	int GenerateRandomType()
	{
		return Random.Range(GAME_CUBE_TYPE1,_cubeTypeCount+1);//+1 cause random do not contain the end number
	}
	
	/// <summary>
	/// Plays the combo sound for the current factor and returns the factor: 2 to 6 have their own
	/// clips, 7 to 20 share one, and 1 or above 20 play nothing.
	/// </summary>
	public int GetMagicFactor()
	{
		switch(magicFactor)
		{
			case 2:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_2,100,3);	
			break;
			case 3:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_3,100,3);	
			break;
			case 4:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_4,100,3);	
			break;
			case 5:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_5,100,3);	
			break;
			case 6:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_6,100,3);	
			break;
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_7,100,3);	
			break;
		}
		return magicFactor;
	}
	
	/// <summary>
	/// Destroys any run of three or more through (xCo,yCo) and reports whether there was one.
	/// Neighbours count only when settled and of the centre's type, because IsCubeOfType rejects
	/// moving cubes. The first pass walks the x index and the second the y index. A cross match
	/// runs the combo update twice, so a cascade at factor 2 ends at 4.
	/// </summary>
	bool CheckDisappear(int xCo, int yCo)
	{
		int count;
		int i;
		bool result=false;
		int right=0;
		int left=0;
		
		if(_cubeData[xCo,yCo]==null)
		{
			return result;
		}
		//left
		count=1;
		// Example: centre at x 3 of type 2, cells 2 and 1 of type 2, cell 4 of type 5; left ends
		// at 2, right at 0, and count is 3.
		for(i=xCo-1;i>=0;i--)
		{
			if(IsCubeOfType(i,yCo,_data[xCo,yCo]))
			{
				count++;
				left++;
			}else{
				break;
			}
		}
		
		//right
		for(i=xCo+1;i<row;i++)
		{
			if(IsCubeOfType(i,yCo,_data[xCo,yCo]))
			{
				count++;
				right++;
			}else{
				break;
			}
		}
		
		if(count>=3)
		{
			// A match from a player swap may fire a skill through SkillManager and resets the
			// combo factor; a match made by falling cubes raises the factor instead.
			bool skillInvoked=false;
			int delayCount=0;
			if(_switching)
			{
				if(SkillManager.GetInstance().AddTypeEx(_data[xCo,yCo]))
				{
					Debug.Log("Invoke skill "+_data[xCo,yCo]);
					skillInvoked=true;
				}
				
				// Stage 1 training: the break leaves only the inner loop, so the stone step is
				// shown once for each x line holding a wall1 or wall2 cell. The victory step is
				// then shown at this cell.
				if(StageManager.GetInstance().CurrentStage==1)
				{
					for(int i1=0;i1<row;i1++)
					{
						for(int j=0;j<colum;j++)
						{
							if(StageManager.GetInstance().BackgroundBlockWall1(i1,j)||StageManager.GetInstance().BackgroundBlockWall2(i1,j))
							{
								TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_STONE,_backgroundBlock[i1,j].transform);
								break;
							}
						}
					}
					
					TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_VICTORY,_backgroundBlock[xCo,yCo].transform);
				}
				magicFactor=1;
			}else{
				magicFactor++;
			}
			
			if(skillInvoked)
			{
				InvokeSkillMagic(xCo,yCo,_data[xCo,yCo]);
			}
			
			// The x run is destroyed from its far end on one side, through the centre, to the
			// other side, with delays 0, 1, 2 and so on. For a run from x 1 to 4 centred on 2, the
			// order is 4, 3, 2, 1.
			for(i=xCo+right;i>xCo;i--)
			{
				if(IsCubeOfType(i,yCo,_data[xCo,yCo]))
				{
					// Skill effects run per cell, except for wood runs, where only the centre gets
					// the call.
					if(skillInvoked&&_data[xCo,yCo]!=GAME_CUBE_WOOD)
					{
						InvokeSkillMagic(i,yCo,_data[xCo,yCo]);
					}
					
					DestroyCube(i,yCo,delayCount++);
				}else{
					break;
				}
			}
			
			DestroyCube(xCo,yCo,delayCount++);
			
			for(i=xCo-1;i>=0;i--)
			{
				if(IsCubeOfType(i,yCo,_data[xCo,yCo]))
				{
					if(skillInvoked&&_data[xCo,yCo]!=GAME_CUBE_WOOD)
					{
						InvokeSkillMagic(i,yCo,_data[xCo,yCo]);
					}
					
					DestroyCube(i,yCo,delayCount++);
				}else{
					break;
				}
			}
			
			result=true;
		}
		
		//up-down
		count=1;
		for(i=yCo-1;i>=0;i--)
		{
			if(IsCubeOfType(xCo,i,_data[xCo,yCo]))
			{
				count++;
			}else{
				break;
			}
		}
		
		for(i=yCo+1;i<colum;i++)
		{
			if(IsCubeOfType(xCo,i,_data[xCo,yCo]))
			{
				count++;
			}else{
				break;
			}
		}
		
		if(count>=3)
		{
			bool skillInvoked=false;
			if(_switching)
			{
				if(SkillManager.GetInstance().AddTypeEx(_data[xCo,yCo]))
				{
					skillInvoked=true;
					Debug.Log("Invoke skill "+_data[xCo,yCo]);
				}
				
				if(StageManager.GetInstance().CurrentStage==1)
				{
					for(int i1=0;i1<row;i1++)
					{
						for(int j=0;j<colum;j++)
						{
							if(StageManager.GetInstance().BackgroundBlockWall1(i1,j)||StageManager.GetInstance().BackgroundBlockWall2(i1,j))
							{
								TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_STONE,_backgroundBlock[i1,j].transform);
								break;
							}
						}
					}
					
					TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_VICTORY,_backgroundBlock[xCo,yCo].transform);
				}
				magicFactor=1;
			}else{
				magicFactor++;
			}
			
			// The y run is destroyed with no delay, so all its cubes go at once.
			DestroyCube(xCo,yCo,0);
			
			if(skillInvoked)
			{
				InvokeSkillMagic(xCo,yCo,_data[xCo,yCo]);
			}
			
			for(i=yCo-1;i>=0;i--)
			{
				if(IsCubeOfType(xCo,i,_data[xCo,yCo]))
				{
					if(skillInvoked&&_data[xCo,yCo]!=GAME_CUBE_WOOD)
					{
						InvokeSkillMagic(xCo,i,_data[xCo,yCo]);
					}
					DestroyCube(xCo,i,0);
				}else{
					break;
				}
			}
			
			for(i=yCo+1;i<colum;i++)
			{
				if(IsCubeOfType(xCo,i,_data[xCo,yCo]))
				{
					if(skillInvoked&&_data[xCo,yCo]!=GAME_CUBE_WOOD)
					{
						InvokeSkillMagic(xCo,i,_data[xCo,yCo]);
					}
					
					DestroyCube(xCo,i,0);
				}else{
					break;
				}
			}
			
			result=true;
		}
		
		if(result)
		{
			_moveCubeY=_moveCubeY=-1;
		}
		
		
		return result;
	}
	
	/// <summary>
	/// Only logs the skill; no effect is applied here.
	/// </summary>
	public void InvokeSkillMagic(int xCo, int yCo, int type)
	{
		Debug.Log("Invoke skill type="+type);
	}
	
	/// <summary>
	/// Gives time back by moving the start later, by at most the whole seconds already spent, so
	/// elapsed never goes negative. With 8.6 s spent, adding 10 is cut to 8, leaving 0.6 s.
	/// </summary>
	public void AddTime(float second)
	{
		System.DateTime today=System.DateTime.Now;
		double timeCost=today.Subtract(_gameStartTime).TotalMilliseconds;
		int mycost=(int)(timeCost/1000);
		if(second>mycost)
		{
			second=mycost;
		}
		_gameStartTime=_gameStartTime.AddSeconds(second);
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_CLOCK,100,3);
	}
	
	/// <summary>
	/// True only when a cell is pressed and (xCo,yCo) is its orthogonal neighbour at Manhattan
	/// distance 1; the pressed cell itself and diagonal cells give false.
	/// </summary>
	bool CheckCanMove(int xCo, int yCo)
	{
		if(_pressedCubeX==xCo&&_pressedCubeY==yCo)
		{
			return false;
		}
		
		if(_pressedCubeX>=0&&_pressedCubeY>=0&&Mathf.Abs(xCo-_pressedCubeX)+Mathf.Abs(yCo-_pressedCubeY)==1)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The pressed cell is recorded before any check, so a later drag starts from it even when the
	/// click is refused; every path returns false.
	/// </summary>
	public bool NotifyClickCube(int xCo, int yCo, GameObject cube)
	{
		_pressedCubeX=xCo;
		_pressedCubeY=yCo;
		if(_switching)
		{
			return false;
		}
		
		if(ISDestroying(xCo,yCo))
		{
			return false;
		}
		
		if(HaveMovingCubes())
		{
			return false;
		}
		
		return false;
	}
	/// <summary>
	/// Sends the cubes of a swap that made no match back, and counts a wrong move with
	/// ComboManager. _switchingPass is set first, so once both return landings are counted
	/// CubeAtPosition ends the swap instead of reversing it again.
	/// </summary>
	void ReSwitch()
	{
		_switching=true;
		_switchingPass=true;
		_switchingCount=0;
		
		//check
		if(_cubeData[_switchingCube1X,_switchingCube1Y]==null)
		{
			return;
		}
		if(_cubeData[_switchingCube2X,_switchingCube2Y]==null)
		{
			return;
		}
		
		GameObject cube;
		GameCube gc;
		
		cube=_cubeData[_switchingCube1X,_switchingCube1Y];
		gc=cube.GetComponent(typeof(GameCube)) as GameCube;
		gc.SetGameCoordinate(_switchingCube2X,_switchingCube2Y);
		gc.StartMove(1f);
		_data[_switchingCube1X,_switchingCube1Y]=GAME_CUBE_SWITCHING;
		
		cube=_cubeData[_switchingCube2X,_switchingCube2Y];
		gc=cube.GetComponent(typeof(GameCube)) as GameCube;
		gc.SetGameCoordinate(_switchingCube1X,_switchingCube1Y);
		gc.StartMove(1f);
		_data[_switchingCube2X,_switchingCube2Y]=GAME_CUBE_SWITCHING;
		
		ComboManager.GetInstance().Wrong();
	}
	
	/// <summary>
	/// Starts a player swap between the pressed cell and (xCo,yCo): both cubes take each other's
	/// coordinates and both cells get the switching marker. CubeAtPosition counts the two landings
	/// and calls ReSwitch if neither made a match. Nothing happens if either cell has no object.
	/// </summary>
	void Switch(int xCo, int yCo)
	{
		if(_cubeData[_pressedCubeX,_pressedCubeY]==null||_cubeData[xCo,yCo]==null)
		{
			Debug.Log("Switch   one null");
			return;
		}
		_switching=true;
		_switchingPass=false;
		_switchingCube1X=_pressedCubeX;
		_switchingCube1Y=_pressedCubeY;
		_switchingCube2X=xCo;
		_switchingCube2Y=yCo;
		_switchingCount=0;
		
		GameObject cube;
		GameCube gc;
		
		cube=_cubeData[_pressedCubeX,_pressedCubeY];
		gc=cube.GetComponent(typeof(GameCube)) as GameCube;
		gc.SetGameCoordinate(xCo,yCo);
		gc.StartMove(1.2f);
		_data[_pressedCubeX,_pressedCubeY]=GAME_CUBE_SWITCHING;
		
		cube=_cubeData[xCo,yCo];
		gc=cube.GetComponent(typeof(GameCube)) as GameCube;
		gc.SetGameCoordinate(_pressedCubeX,_pressedCubeY);
		gc.StartMove(1f);
		_data[xCo,yCo]=GAME_CUBE_SWITCHING;
	}
	
	/// <summary>
	/// Asks the cube to destroy itself after delayFrames. Out-of-range or empty cells are ignored,
	/// so callers can pass neighbours without checking them.
	/// </summary>
	void DestroyCube(int xCo,int yCo,int delayFrames=0)
	{
		if(xCo<0||xCo>=row){return;}
		if(yCo<0||yCo>=colum){return;}
		
		if(_cubeData[xCo,yCo]==null){return;}
		
		GameCube gc=_cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
		gc.DestroyMe(delayFrames);
	}
	
	/// <summary>
	/// False off the grid, for empty cells and for moving cubes; this stops the match scans at
	/// borders and keeps cubes in flight out of runs.
	/// </summary>
	bool IsCubeOfType(int xCo,int yCo,int type)
	{
		if(xCo<0||xCo>=row){return false;}
		if(yCo<0||yCo>=colum){return false;}
		
		if(_cubeData[xCo,yCo]==null){return false;}
		GameCube gc=_cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
		if(gc.IsMoving())
		{
			return false;
		}
		return _data[xCo,yCo]==type;
	}
	
	/// <summary>
	/// Unity runs Destroy at the end of the frame, so the children stay in place while the loop
	/// indexes them with the count taken first.
	/// </summary>
	void DestroyGameBackground()
	{
		int count=_backgroundPanel.transform.childCount;
		for(int i=0;i<count;i++)
		{
			Destroy(_backgroundPanel.transform.GetChild(i).gameObject);
		}
		
		if(_background1Panel!=null)
		{
			_background1Panel.gameObject.active=false;
		}
	}
	
	/// <summary>
	/// The raw cell value can also be 0 or a negative marker, not only a type id.
	/// </summary>
	public int GetCubeType(int x,int y)
	{
		return _data[x,y];
	}
	/// <summary>
	/// Picks the character sprites from UserManager's Stage divided by 10, so stage 25 gives
	/// character3 and character4. Each cell's tile then takes the first matching kind in the order
	/// wall1, wall2, wall, gold, blank, gold_H. Plain walls are fully transparent, and SJQMode
	/// chooses the gold sprites.
	/// </summary>
	void GenerateGameBackground()
	{
		if(_background1Panel!=null)
		{
			_background1Panel.gameObject.active=true;
			
			GameObject characterPanel=_background1Panel.transform.FindChild("Character-Panel").gameObject;
			UISprite s1=characterPanel.transform.FindChild("character1").GetComponent(typeof(UISprite)) as UISprite;
			UISprite s2=characterPanel.transform.FindChild("character2").GetComponent(typeof(UISprite)) as UISprite;
			
			s1.spriteName="character"+(UserManager.GetInstance().Stage/10+1).ToString();
			s2.spriteName="character"+(UserManager.GetInstance().Stage/10+2).ToString();
			
			s1.MarkAsChanged();
			s2.MarkAsChanged();
		}
		
		_backgroundBlock=new GameObject[row,colum];
		
		GameObject go;
		UISprite sprite;
		for(int i=0;i<row;i++)
		{
			
			for(int j=0;j<colum;j++)
			{
				if(testCube)
				{
					GameObject block=Instantiate(cubeTestPrefab) as GameObject;
					block.transform.parent=_backgroundPanel.transform;
					block.transform.localScale=new Vector3(48f,48f,1f);
					block.transform.localPosition=new Vector3(j*tileWidth,i*tileHeight,-4f);
					CubeTestScript cts=block.GetComponent(typeof(CubeTestScript)) as CubeTestScript;
					cts.SetCoordinates(i,j);
				}
				
				go=Instantiate(cubeBackgroundPrefab) as GameObject;
				_backgroundBlock[i,j]=go;
				go.transform.parent=_backgroundPanel.transform;
				go.transform.localScale=new Vector3(tileWidth,tileHeight,1f);
				go.transform.localPosition=new Vector3(j*tileWidth,i*tileHeight,1f);
				sprite=go.GetComponent(typeof(UISprite)) as UISprite;
				if(StageManager.GetInstance().BackgroundBlockWall1(i,j))
				{
					sprite.spriteName="cubeBackground7";
					sprite.alpha=1f;
				}else if(StageManager.GetInstance().BackgroundBlockWall2(i,j))
				{
					sprite.spriteName="cubeBackground8";
					sprite.alpha=1f;
				}else if(StageManager.GetInstance().BackgroundBlockWall(i,j))
				{
					sprite.spriteName="cubeBackground2";
					sprite.alpha=0f;
				}else if(StageManager.GetInstance().BackgroundBlockGold(i,j))
				{
					if(SJQMode)
					{
						sprite.spriteName="cubeBackground1";
					}else{
						sprite.spriteName="cubeBackground";
					}
					
					sprite.alpha=1f;
				}else if(StageManager.GetInstance().BackgroundBlockBlank(i,j))
				{
					sprite.spriteName="cubeBackground";
					sprite.alpha=1f;
				}else if(StageManager.GetInstance().BackgroundBlockGold_H(i,j))
				{
					if(SJQMode)
					{
						sprite.spriteName="cubeBackground2";
					}else{
						sprite.spriteName="cubeBackground";
					}
					sprite.alpha=1f;
				}else{
					sprite.spriteName="cubeBackground";
					sprite.alpha=1f;
				}
				// Depth -1 draws the tile beneath sprites of depth 0 or more.
				sprite.depth=-1;
				
			}
		}
	}
	
	/// <summary>
	/// Cell centre in panel space, with y on the horizontal axis and x on the vertical one. With
	/// tiles of 80, cell (2,3) is at (280,200). The z of -0.5 is in front of the background tiles,
	/// which use z 1.
	/// </summary>
	public Vector3 GetCubePosition(int x,int y)
	{
		return new Vector3(y*tileWidth+tileWidth/2,x*tileHeight+tileHeight/2,-0.5f);
	}
	
	public float GetCubeMoveSpeed()
	{
		return _cubeMoveSpeed;
	}
	
	/// <summary>
	/// Falling uses the same speed as swapping.
	/// </summary>
	public float GetCubeFallSpeed()
	{
		return _cubeMoveSpeed;
	}
	
	/// <summary>
	/// Re-syncs column col from the cubes' own coordinates, writing each claimed cell's type and
	/// object. If two cubes claim one cell, the last extra one found moves to the lowest unclaimed
	/// cell. For cubes at x 0, 1, 1 and 3 on a 5-line grid, the duplicate goes to 2.
	/// </summary>
	void FixColum(int col)
	{
		GameCube gc;
		GameObject duplicate=null;
		bool[] filled=new bool[row];
		for(int i=0;i<row;i++)
		{
			filled[i]=false;
		}
		foreach(GameObject go in allCubes)
		{
			gc=go.GetComponent(typeof(GameCube)) as GameCube;
			if(gc.GetCOY()==col)
			{
				if(filled[gc.GetCOX()])
				{//duplicate
					duplicate=go;
				}else{
					filled[gc.GetCOX()]=true;
					_data[gc.GetCOX(),col]=gc.GetCubeType();
					_cubeData[gc.GetCOX(),col]=go;
				}
			}
		}
		
		if(duplicate!=null)
		{
			int i=0;
			for(;i<row;i++)
			{
				if(!filled[i])
				{
					break;
				}
			}
			
			gc=duplicate.GetComponent(typeof(GameCube)) as GameCube;
			gc.SetGameCoordinate(i,col);
			gc.StartMove(1f);
		}
	}
	
	/// <summary>
	/// True when the stage marks a chain here and the cell holds an object; Unity's bool conversion
	/// is false for null or destroyed objects.
	/// </summary>
	bool CubeChain(int xCo,int yCo)
	{
		return StageManager.GetInstance().BackgroundBlockChain(xCo,yCo)&&_cubeData[xCo,yCo];
	}
	bool CubeDChain(int xCo,int yCo)
	{
		return StageManager.GetInstance().BackgroundBlockDChain(xCo,yCo)&&_cubeData[xCo,yCo];
	}
	bool CubeTChain(int xCo,int yCo)
	{
		return StageManager.GetInstance().BackgroundBlockTChain(xCo,yCo)&&_cubeData[xCo,yCo];
	}
	
	/// <summary>
	/// Handles a cube arriving at its cell. A cube reaching a cell still marked as switching falls
	/// one more level and nothing else runs, unless its coordinate is one of the two swap cells. A
	/// swap cube landing on an unmarked cell first re-syncs the column. Then the cell is recorded,
	/// matches are checked, an unsupported dragged cube falls, swap bookkeeping runs and the board
	/// is tested for a possible move.
	/// </summary>
	public void CubeAtPosition(int xCo,int yCo,int type,GameObject cube)
	{
		if(_data[xCo,yCo]==GAME_CUBE_SWITCHING)
		{
			GameCube gc=cube.GetComponent(typeof(GameCube)) as GameCube;
			if((gc.GetCOX()==_switchingCube1X&&gc.GetCOY()==_switchingCube1Y)||(gc.GetCOX()==_switchingCube2X&&gc.GetCOY()==_switchingCube2Y))
			{
			}else{
				gc.FallOneLevel();
				Debug.Log("KKKKKKKKKKKKKKKKKKKKKKKKKKKK at position fall one level");
				return;
			}
		}else{
			GameCube gc=cube.GetComponent(typeof(GameCube)) as GameCube;
			if((gc.GetCOX()==_switchingCube1X&&gc.GetCOY()==_switchingCube1Y)||(gc.GetCOX()==_switchingCube2X&&gc.GetCOY()==_switchingCube2Y))
			{
				FixColum(yCo);
			}
		}
		
		_data[xCo,yCo]=type;
		_cubeData[xCo,yCo]=cube;	//这个可以保证存储的时候，位置正确了
		
		// Clears the entry of the cell the cube came from when the object stored there reports a
		// previous cell other than that cell.
		GameCube gc2=_cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
		int prevX=gc2.GetPrevX();
		int prevY=gc2.GetPrevY();
		if(prevX>=0&&prevY>=0&&_cubeData[prevX,prevY]!=null)
		{
			gc2=_cubeData[prevX,prevY].GetComponent(typeof(GameCube))  as GameCube;
			if(prevX!=gc2.GetPrevX()||prevY!=gc2.GetPrevY())
			{
				_cubeData[prevX,prevY]=null;
			}
		}
		
		bool result=CheckDisappear(xCo,yCo);
		// A cube dragged into a blank that makes no match falls through the open empty cells below
		// it. Landing at x 4 with 3 and 2 empty and 1 filled, it falls 2 levels; its cell is
		// cleared and the handler stops.
		if(!result&&xCo==_moveCubeX&&yCo==_moveCubeY)
		{
			//handle last row,only 1 row condition.
			if(xCo>0)
			{
				if(!StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo)
				&&!(StageManager.GetInstance().BackgroundBlockChain(xCo-1,yCo)
				||StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo)
				||StageManager.GetInstance().BackgroundBlockTChain(xCo-1,yCo)))
				{
					if(_data[xCo-1,yCo]==GAME_CUBE_NONE)
					{
						int fallNOneLevel=0;
						for(int i=xCo-1;i>=0;i--)
						{//count the fall number
							if(_data[i,yCo]==GAME_CUBE_NONE&&!StageManager.GetInstance().BackgroundBlockWall(i,yCo)
							&&!(StageManager.GetInstance().BackgroundBlockChain(i,yCo)
							||StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
							||StageManager.GetInstance().BackgroundBlockTChain(i,yCo)))
							{
								fallNOneLevel++;
							}else{
								break;
							}
						}
						
						GameCube gc=cube.GetComponent(typeof(GameCube)) as GameCube;
						gc.FallNLevel(fallNOneLevel);
						_data[xCo,yCo]=GAME_CUBE_NONE;
						Debug.Log("CubeAtPosition fall N level  1");
						_moveCubeY=_moveCubeY=-1;
						return;
					}
				}
			}
		}
		
		// Each swap cell counts one landing, and a match at either marks the swap as passed and
		// adds a combo. After both landings a passed swap ends; otherwise ReSwitch sends the cubes
		// back.
		if(_switching)
		{
			if((xCo==_switchingCube1X&&yCo==_switchingCube1Y)||(xCo==_switchingCube2X&&yCo==_switchingCube2Y))
			{
				if(result)
				{
					_switchingPass=true;
					ComboManager.GetInstance().Add();
				}
				_switchingCount++;
				
				if(_switchingCount>=2)
				{
					if(_switchingPass)
					{
						_switching=false;
					}else{
						ReSwitch();
					}
				}
			}
		}
		
		// The no-move test follows: with no move left, GameReinit rebuilds the whole board.
		RemoveFalling(cube);
		
		//test game over
		if(!CheckIfCanSwitch())
		{
			Debug.Log("There is no swich you can do. Should restart this game!!!");
			GameReinit();
		}
	}
	/// <summary>
	/// Reports whether a cube of type placed at (xCo,yCo) would complete a run of three on either
	/// axis. It counts settled neighbours of that type on both sides; the cell itself is taken as
	/// type and is not read.
	/// </summary>
	bool CheckIfCanSwitchSingle(int xCo,int yCo,int type)
	{
		int count;
		int i;
		bool result=false;
		
		if(xCo<0||xCo>=row){return result;}
		if(yCo<0||yCo>=colum){return result;}
		
		count=1;
		for(i=xCo-1;i>=0;i--)
		{
			if(IsCubeOfType(i,yCo,type))
			{
				count++;
			}else{
				break;
			}
		}
		
		for(i=xCo+1;i<row;i++)
		{
			if(IsCubeOfType(i,yCo,type))
			{
				count++;
			}else{
				break;
			}
		}
		
		if(count>=3)
		{
			result=true;
		}
		
		
		//up-down------------------------
		count=1;
		for(i=yCo-1;i>=0;i--)
		{
			if(IsCubeOfType(xCo,i,type))
			{
				count++;
			}else{
				break;
			}
		}
		
		for(i=yCo+1;i<colum;i++)
		{
			if(IsCubeOfType(xCo,i,type))
			{
				count++;
			}else{
				break;
			}
		}
		
		if(count>=3)
		{
			result=true;
		}
		
		return result;
	}
	
	/// <summary>
	/// True if any cube is moving, destroying or falling; drags are refused and the move check
	/// gives no verdict while this holds.
	/// </summary>
	bool HaveMovingCubes()
	{
		GameCube gc;
		foreach(GameObject go in allCubes)
		{
			gc=go.GetComponent(typeof(GameCube)) as GameCube;
			if(gc.IsMoving()||gc.IsDestroying()||gc.IsFalling())
			{
				return true;
			}
		}
		return false;
	}
	void StoreHint(int x,int y,int direction)
	{
		hintX=x;
		hintY=y;
		hintDirection=direction;
	}
	
	/// <summary>
	/// Looks for any possible move and stores the first as the hint. For each open cell it puts a
	/// neighbour's type into _data, so the cell stops counting as its own type, then asks
	/// CheckIfCanSwitchSingle whether that type would make a run at the neighbour; the value is
	/// restored on every path. A move into an empty open cell below, left or right also counts. A
	/// swap in progress or any moving cube counts as a move.
	/// </summary>
	bool CheckIfCanSwitch()
	{
		if(_switching)
		{
			return true;
		}
		for(int i=0;i<row;i++)
		{
			for(int j=0;j<colum;j++)
			{
				if(HaveMovingCubes())
				{
					return true;
				}
				
				if(StageManager.GetInstance().BackgroundBlockChain(i,j)||
				StageManager.GetInstance().BackgroundBlockDChain(i,j)||
				StageManager.GetInstance().BackgroundBlockTChain(i,j)||
				StageManager.GetInstance().BackgroundBlockWall(i,j))
				{
					continue;
				}
				
				// Empty cells are skipped once init is over; during init they are still tested.
				if(!InState(GAME_STATE_INIT)&&_data[i,j]==GAME_CUBE_NONE)
				{
					continue;
				}
				
				int type=_data[i,j];
				//down
				if(i>=1)
				{
					_data[i,j]=_data[i-1,j];
				}
				if(!(StageManager.GetInstance().BackgroundBlockChain(i-1,j)||
				StageManager.GetInstance().BackgroundBlockDChain(i-1,j)||
				StageManager.GetInstance().BackgroundBlockTChain(i-1,j)||
				StageManager.GetInstance().BackgroundBlockWall(i-1,j))
				&&CheckIfCanSwitchSingle(i-1,j,type))
				{
					Debug.Log("CheckIfCanSwitch 1  i="+i+",j="+j+" - 1");
					_data[i,j]=type;
					StoreHint(i,j,HINT_DRECTION_DOWN);
					// On stage 1 the swap training step points at the cell found.
					if(StageManager.GetInstance().CurrentStage==1)
					{
						TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_SWAP,_cubeData[i,j].transform);
					}
					return true;
				}
				if(i>=1&&_data[i-1,j]==GAME_CUBE_NONE&&!(StageManager.GetInstance().BackgroundBlockWall(i-1,j)))
				{
					Debug.Log("CheckIfCanSwitch 2  i="+i+",j="+j+" - 1");
					_data[i,j]=type;
					StoreHint(i,j,HINT_DRECTION_DOWN);
					if(StageManager.GetInstance().CurrentStage==1)
					{
						TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_SWAP,_cubeData[i,j].transform);
					}
					return true;
				}
				_data[i,j]=type;
				//up
				if(i<row-1)
				{
					_data[i,j]=_data[i+1,j];
				}
				if(!(StageManager.GetInstance().BackgroundBlockChain(i+1,j)||
				StageManager.GetInstance().BackgroundBlockDChain(i+1,j)||
				StageManager.GetInstance().BackgroundBlockTChain(i+1,j)||
				StageManager.GetInstance().BackgroundBlockWall(i+1,j))
				&&CheckIfCanSwitchSingle(i+1,j,type))
				{
					Debug.Log("CheckIfCanSwitch 3  i="+i+",j="+j+" - 2");
					_data[i,j]=type;
					StoreHint(i,j,HINT_DRECTION_UP);
					if(StageManager.GetInstance().CurrentStage==1)
					{
						TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_SWAP,_cubeData[i,j].transform);
					}
					return true;
				}
				_data[i,j]=type;
				//left
				if(j>=1)
				{
					_data[i,j]=_data[i,j-1];
				}
				if(!(StageManager.GetInstance().BackgroundBlockChain(i,j-1)||
				StageManager.GetInstance().BackgroundBlockDChain(i,j-1)||
				StageManager.GetInstance().BackgroundBlockTChain(i,j-1)||
				StageManager.GetInstance().BackgroundBlockWall(i,j-1))
				&&CheckIfCanSwitchSingle(i,j-1,type))
				{
					_data[i,j]=type;
					StoreHint(i,j,HINT_DRECTION_LEFT);
					if(StageManager.GetInstance().CurrentStage==1)
					{
						TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_SWAP,_cubeData[i,j].transform);
					}
					return true;
				}
				if(j>=1&&_data[i,j-1]==GAME_CUBE_NONE&&!(StageManager.GetInstance().BackgroundBlockWall(i,j-1)))
				{
					Debug.Log("CheckIfCanSwitch 6  i="+i+",j="+j+" - 3");
					_data[i,j]=type;
					StoreHint(i,j,HINT_DRECTION_LEFT);
					if(StageManager.GetInstance().CurrentStage==1)
					{
						TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_SWAP,_cubeData[i,j].transform);
					}
					return true;
				}
				_data[i,j]=type;
				//right
				if(j<colum-1)
				{
					_data[i,j]=_data[i,j+1];
				}
				if(!(StageManager.GetInstance().BackgroundBlockChain(i,j+1)||
				StageManager.GetInstance().BackgroundBlockDChain(i,j+1)||
				StageManager.GetInstance().BackgroundBlockTChain(i,j+1)||
				StageManager.GetInstance().BackgroundBlockWall(i,j+1))
				&&CheckIfCanSwitchSingle(i,j+1,type))
				{
					Debug.Log("CheckIfCanSwitch 7  i="+i+",j="+j+" - 4");
					_data[i,j]=type;
					StoreHint(i,j,HINT_DRECTION_RIGHT);
					if(StageManager.GetInstance().CurrentStage==1)
					{
						TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_SWAP,_cubeData[i,j].transform);
					}
					return true;
				}
				if(j<colum-1&&_data[i,j+1]==GAME_CUBE_NONE&&!(StageManager.GetInstance().BackgroundBlockWall(i,j+1)))
				{
					Debug.Log("CheckIfCanSwitch 8  i="+i+",j="+j+" - 4");
					_data[i,j]=type;
					StoreHint(i,j,HINT_DRECTION_RIGHT);
					if(StageManager.GetInstance().CurrentStage==1)
					{
						TrainingManager.GetInstance().ShowStep(TrainingManager.TRAINING_STEP_SWAP,_cubeData[i,j].transform);
					}
					return true;
				}
				_data[i,j]=type;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Logs the type and the object of each cell in column c.
	/// </summary>
	void DebugColum(int c)
	{
		for(int i=0;i<row;i++)
		{
			Debug.Log("_data["+i+","+c+"]="+_data[i,c]);
			Debug.Log("_cubeData["+i+","+c+"]="+_cubeData[i,c]);
		}
	}
	
	/// <summary>
	/// While the board moves, the cube falls only if the cell below is open and empty. It drops
	/// through the run of empty cells, its cell is cleared and the column above follows by the same
	/// count; otherwise nothing happens. On a still board the call is treated as a landing.
	/// </summary>
	public void NotifyCubeNChained(int xCo,int yCo,int type,GameObject cube)
	{
		if(HaveMovingCubes())
		{
			if(xCo>0)
			{
				if(!StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo) 
				&&!StageManager.GetInstance().BackgroundBlockChain(xCo-1,yCo) 
				&&!StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo) 
				&&!StageManager.GetInstance().BackgroundBlockTChain(xCo-1,yCo)
				)
				{
					if(_data[xCo-1,yCo]==GAME_CUBE_NONE)
					{
						int fallNOneLevel=0;
						for(int i=xCo-1;i>=0;i--)
						{//count the fall number
							if(_data[i,yCo]==GAME_CUBE_NONE&&!StageManager.GetInstance().BackgroundBlockWall(i,yCo)
							&&!StageManager.GetInstance().BackgroundBlockChain(i,yCo)
							&&!StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
							&&!StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
							{
								fallNOneLevel++;
							}else{
								break;
							}
						}
						GameCube gc=cube.GetComponent(typeof(GameCube)) as GameCube;
						gc.FallNLevel(fallNOneLevel);
						Debug.Log("NotifyCubeNChained  fall n level  2   N="+fallNOneLevel+",["+xCo+","+yCo+"]");
						_data[xCo,yCo]=GAME_CUBE_NONE;
						FallNLevel(xCo,yCo,fallNOneLevel);
						return;
					}
				}
			}
		}else{
			//this is for chains,when the chain empty,you should start a cube fall down
			CubeAtPosition(xCo,yCo,type,cube);
		}
		
	}
	
	/// <summary>
	/// The target is the pressed cell's neighbour: left and right change y, down lowers x and up
	/// raises it. Drags are refused during pending endings, motion or swaps, and from destroying or
	/// chained cells. An empty open target takes the cube directly. A filled target that is not
	/// chained and not destroying is swapped through Switch.
	/// </summary>
	public void NotifyCubeDragged(int xCo,int yCo,int direction,GameObject cube)
	{
		int tx=_pressedCubeX,ty=_pressedCubeY;
		if(_pendingGameLose||_pendingGameVictory||_gamePendingV)
		{
			return;
		}
		
		if(HaveMovingCubes())
		{
			return;
		}
		
		if(ISDestroying(xCo,yCo))
		{
			Debug.Log("cube destroying");
			return;
		}
		
		if(StageManager.GetInstance().BackgroundBlockChain(xCo,yCo))
		{
			return;
		}
		if(StageManager.GetInstance().BackgroundBlockDChain(xCo,yCo))
		{
			return;
		}
		if(StageManager.GetInstance().BackgroundBlockTChain(xCo,yCo))
		{
			return;
		}
		
		if(_switching)
		{
			Debug.Log("cube switching");
			return;
		}
		
		switch(direction)
		{
		case GameCube.TOUCH_DIRECTION_LEFT:
			ty=_pressedCubeY-1;
			break;
		case GameCube.TOUCH_DIRECTION_RIGHT:
			ty=_pressedCubeY+1;
			break;
		case GameCube.TOUCH_DIRECTION_DOWN:
			tx=_pressedCubeX-1;
			break;
		case GameCube.TOUCH_DIRECTION_UP:
			tx=_pressedCubeX+1;
			break;
		}
		
		
		if(tx<0||tx>=row){
			Debug.Log("tx<0 || tx>=row");
			return;
		}
		if(ty<0||ty>=colum){
			Debug.Log("ty<0 || ty>=colum");
			return;
		}
		
		
		
		if(_data[tx,ty]==GAME_CUBE_NONE&&!StageManager.GetInstance().BackgroundBlockWall(tx,ty))
		{
			Debug.Log("NotifycubeDragged   move to a blank ");
			GameCube gc2=cube.GetComponent(typeof(GameCube)) as GameCube;
			gc2.SetGameCoordinate(tx,ty);
			gc2.StartMove(1f);
			_data[xCo,yCo]=GAME_CUBE_NONE;
			_cubeData[xCo,yCo]=null;
			
			// Cubes above the source drop into the gap, except on an upward move. There
			// FallOneLevel would move every cube in the column above xCo, including the cube just
			// sent to xCo+1.
			if(direction!=GameCube.TOUCH_DIRECTION_UP)
			{
				if(_data[xCo,yCo]==GAME_CUBE_DESTROYING)
				{
					_data[xCo,yCo]=GAME_CUBE_NONE;
				}
				FallOneLevel(xCo,yCo);
			}
			
			// The target is remembered so CubeAtPosition can drop the cube if it lands with
			// nothing under it.
			_moveCubeFlag=true;
			_moveCubeX=tx;
			_moveCubeY=ty;
			return;
		}
		if(_data[tx,ty]<0)
		{
			Debug.Log("_data[tx,ty]==null");
			return;
		}
		if(_cubeData[tx,ty]==null)
		{
			Debug.Log("_cubeData[tx,ty]==null");
			return;
		}
		
		if(StageManager.GetInstance().BackgroundBlockChain(tx,ty))
		{
			return;
		}
		if(StageManager.GetInstance().BackgroundBlockDChain(tx,ty))
		{
			return;
		}
		if(StageManager.GetInstance().BackgroundBlockTChain(tx,ty))
		{
			return;
		}
		
		// The source cell is re-synced from the dragged cube before the swap, so Switch reads its
		// current object and type.
		GameCube gc=cube.GetComponent(typeof(GameCube)) as GameCube;
		_data[xCo,yCo]=gc.GetCubeType();
		_cubeData[xCo,yCo]=cube;
		
		if(ISDestroying(tx,ty))
		{
			Debug.Log("target destroying");
			return;
		}
		_draggedCubeX=xCo;
		_draggedCubeY=yCo;
		Switch(tx,ty);
	}
	
	/// <summary>
	/// Clears a broken stone's cell, turns its background blank and refills the column.
	/// </summary>
	public void NotifyWallDestroyed(int xCo,int yCo,int lastX,int lastY)
	{
		_data[xCo,yCo]=GAME_CUBE_NONE;
		//background
		StageManager.GetInstance().SetBackgroundBlank(lastX,lastY);
		if(_backgroundBlock[lastX,lastY]!=null)
		{
			UISprite sprite=_backgroundBlock[lastX,lastY].GetComponent(typeof(UISprite)) as UISprite;
			sprite.spriteName="cubeBackground";
			sprite.alpha=1f;
			sprite.MarkAsChanged();
		}
		
		if(xCo>0)
		{
			// With only walls and chains above the stone, FallOneLevel has already sent a cube to
			// each cell emptied under it: only the stone's own cell is left to fill.
			bool openAbove=false;
			for(int i=xCo+1;i<row;i++)
			{
				openAbove=openAbove||!(StageManager.GetInstance().BackgroundBlockWall(i,yCo)||StageManager.GetInstance().BackgroundBlockChain(i,yCo)
					||StageManager.GetInstance().BackgroundBlockDChain(i,yCo)||StageManager.GetInstance().BackgroundBlockTChain(i,yCo));
			}
			if(!StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo) 
			&&!StageManager.GetInstance().BackgroundBlockChain(xCo-1,yCo) 
			&&!StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo) 
			&&!StageManager.GetInstance().BackgroundBlockTChain(xCo-1,yCo)
			)
			{
				// The +1 covers the stone's own cell: a stone at x 5 with 4 and 3 empty and 2
				// filled gives N 2, and the column drops 3.
				if(_data[xCo-1,yCo]==GAME_CUBE_NONE&&openAbove)
				{
					int fallNOneLevel=0;
					for(int i=xCo-1;i>=0;i--)
					{//count the fall number
						if(_data[i,yCo]==GAME_CUBE_NONE&&!StageManager.GetInstance().BackgroundBlockWall(i,yCo)
						&&!StageManager.GetInstance().BackgroundBlockChain(i,yCo)
						&&!StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
						&&!StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
						{
							fallNOneLevel++;
						}else{
							break;
						}
					}
					Debug.Log("NotifyCubeNChained  fall n level  2   N="+fallNOneLevel+",["+xCo+","+yCo+"]");
					_data[xCo,yCo]=GAME_CUBE_NONE;
					FallNLevel(xCo,yCo,fallNOneLevel+1);
				}else{
					FallOneLevel(xCo,yCo);
				}
			}else{
				FallOneLevel(xCo,yCo);
			}
		}else{
			FallOneLevel(xCo,yCo);
		}
	}
	
	/// <summary>
	/// Clears the destroyed cube's cell, marks the background at (lastX,lastY) as gold or gold_H,
	/// and refills the column. Adjacent walls are then damaged unless checkWall is false.
	/// </summary>
	public void NotifyCubeDestroyed(int xCo,int yCo,GameObject cube ,int lastX,int lastY,bool checkWall=true)
	{
		_data[xCo,yCo]=GAME_CUBE_NONE;
		//background
		if(StageManager.GetInstance().BackgroundBlockBLANK_W(lastX,lastY))
		{
			StageManager.GetInstance().SetBackgroundGoldH(lastX,lastY);
			if(_backgroundBlock[lastX,lastY]!=null)
			{
				UISprite sprite=_backgroundBlock[lastX,lastY].GetComponent(typeof(UISprite)) as UISprite;
				if(SJQMode)
				{
					sprite.spriteName="cubeBackground2";
				}else{
					sprite.spriteName="cubeBackground";
				}
				sprite.alpha=1f;
				sprite.MarkAsChanged();
			}
		}else{
			StageManager.GetInstance().SetBackgroundGold(lastX,lastY);
			if(_backgroundBlock[lastX,lastY]!=null)
			{
				UISprite sprite=_backgroundBlock[lastX,lastY].GetComponent(typeof(UISprite)) as UISprite;
				if(SJQMode)
				{
					sprite.spriteName="cubeBackground1";
				}else{
					sprite.spriteName="cubeBackground";
				}
				sprite.alpha=1f;
				sprite.MarkAsChanged();
			}
		}
		
		// Removed before FallOneLevel, so the dead cube is neither moved by the column scan nor
		// counted against the spawn cap.
		allCubes.Remove(cube);
		
		FallOneLevel(xCo,yCo);
		
		//check wall
		if(checkWall)
		{
		CheckDestroyTypeWall(xCo-1,yCo);	
		CheckDestroyTypeWall(xCo+1,yCo);	
		CheckDestroyTypeWall(xCo,yCo-1);	
		CheckDestroyTypeWall(xCo,yCo+1);	
		}
	}
	
	public void DestroyBackgroundChui(int xCo,int yCo)
	{
	}
	
	/// <summary>
	/// A blank turns gold, always with the cubeBackground1 sprite; a two-hit wall becomes a one-hit
	/// wall; a one-hit wall turns blank and its column refills through NotifyWallDestroyed.
	/// Off-grid cells are ignored.
	/// </summary>
	public void DestroyWallByChui(int xCo,int yCo)
	{
		if(xCo<0||xCo>=row){return;}
		if(yCo<0||yCo>=colum){return;}
		if(StageManager.GetInstance().BackgroundBlockBlank(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundGold(xCo,yCo);
			UISprite sprite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			sprite.spriteName="cubeBackground1";
			sprite.alpha=1f;
			sprite.MarkAsChanged();
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_FALL_GROUND,100,3);		
		}else if(StageManager.GetInstance().BackgroundBlockWall2(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundWall1(xCo,yCo);
			UISprite sprite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			sprite.spriteName="cubeBackground7";
			sprite.alpha=1f;
			sprite.MarkAsChanged();
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK,100,2);
			
			GameObject go=Instantiate(DestroyWallEffectPrefab) as GameObject;
			go.transform.position=new Vector3(sprite.transform.position.x,sprite.transform.position.y,sprite.transform.position.z-0.1f);
		}else if(StageManager.GetInstance().BackgroundBlockWall1(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundBlank(xCo,yCo);
			UISprite sprite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			sprite.spriteName="cubeBackground";
			sprite.alpha=1f;
			sprite.MarkAsChanged();
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK,100,2);
			
			GameObject go=Instantiate(DestroyWallEffectPrefab) as GameObject;
			go.transform.position=new Vector3(sprite.transform.position.x,sprite.transform.position.y,sprite.transform.position.z-0.1f);
			NotifyWallDestroyed(xCo,yCo,xCo,yCo);
		}
	}
	
	/// <summary>
	/// Called for the four neighbours of a destroyed cube. Wall2 drops to wall1, wall1 becomes
	/// blank and refills its column, and other cells are untouched.
	/// </summary>
	void CheckDestroyTypeWall(int xCo,int yCo)
	{
		if(xCo<0||xCo>=row){return;}
		if(yCo<0||yCo>=colum){return;}
		
		if(StageManager.GetInstance().BackgroundBlockWall2(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundWall1(xCo,yCo);
			UISprite sprite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			sprite.spriteName="cubeBackground7";
			sprite.alpha=1f;
			sprite.MarkAsChanged();
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK,100,2);
			
			// The effect is placed 0.1 nearer on z than the tile, so it draws over it.
			GameObject go=Instantiate(DestroyWallEffectPrefab) as GameObject;
			go.transform.position=new Vector3(sprite.transform.position.x,sprite.transform.position.y,sprite.transform.position.z-0.1f);
		}else if(StageManager.GetInstance().BackgroundBlockWall1(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundBlank(xCo,yCo);
			UISprite sprite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			sprite.spriteName="cubeBackground";
			sprite.alpha=1f;
			sprite.MarkAsChanged();
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK,100,2);
			
			
			GameObject go=Instantiate(DestroyWallEffectPrefab) as GameObject;
			go.transform.position=new Vector3(sprite.transform.position.x,sprite.transform.position.y,sprite.transform.position.z-0.1f);
			NotifyWallDestroyed(xCo,yCo,xCo,yCo);
		}
	}
	
	/// <summary>
	/// Clears the cell's object entry when the cube there now reports another coordinate.
	/// </summary>
	void UpdateCubeObject(int xCo,int yCo)
	{
		if(_cubeData[xCo,yCo]!=null)
		{
			GameCube gc=_cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			if(gc.IsFalling())
			{//you should not do this!!!! it would cause crash~~
				return;
			}
			if(xCo!=gc.GetCOX()||yCo!=gc.GetCOY())
			{
				_cubeData[xCo,yCo]=null;
			}
		}
	}
	
	/// <summary>
	/// Only the object entry of the cell being left is cleared; its type stays until a landing or a
	/// destruction updates it.
	/// </summary>
	public void NotifyFalling(int xCo, int yCo, GameObject cube)
	{
		if(xCo<0||xCo>=row){return;}
		if(yCo<0||yCo>=colum){return;}
		_cubeData[xCo,yCo]=null;
	}
	
	/// <summary>
	/// The destroying marker blocks matches and drags at this cell until NotifyCubeDestroyed resets
	/// it.
	/// </summary>
	public void NotifyDestroying(int xCo, int yCo ,GameObject cube)
	{
		_data[xCo,yCo]=GAME_CUBE_DESTROYING;
	}
	
	void birthOneCube(int col)
	{
		birthQueue.Enqueue(col);
	}
	
	/// <summary>
	/// Spawns one cube for column col, aimed at the highest cell below the blocked cells at the
	/// top: with row 9 and the top two blocked, it targets x 6. The spawn rises one tile per cube
	/// still falling, so spawns do not overlap.
	/// </summary>
	void birthOneCubeDo(int col)
	{
		int fallNOneLevel=0;
		for(int i=row-1;i>=0;i--)
		{//count the fall number
			if(StageManager.GetInstance().BackgroundBlockWall(i,col)
			||StageManager.GetInstance().BackgroundBlockChain(i,col)
			||StageManager.GetInstance().BackgroundBlockDChain(i,col)
			||StageManager.GetInstance().BackgroundBlockTChain(i,col))
			{
				fallNOneLevel++;
			}else{
				break;
			}
		}
				
		if(allCubes.Count < row*col+StageManager.GetInstance().WallBlockNum)
		{
			int type=GenerateRandomType();
			
			GameObject cube=Instantiate(cubePrefab) as GameObject;
			cube.transform.parent=_gamePanel.transform;
			cube.transform.localScale=new Vector3(1f,1f,1f);
			cube.transform.localPosition=new Vector3((col+1)*tileWidth-tileWidth/2,BIRTH_PLACE_OFFSET+fallingCubes.Count*tileWidth,0);
			GameCube gc=cube.GetComponent(typeof(GameCube)) as GameCube;
			Debug.Log("Birth one cube fall N levels N="+fallNOneLevel);
			gc.SetGameCoordinate(row-1-fallNOneLevel,col);
			gc.StartMove(1);
			gc.SetCubeType(type);
			AddFalling(cube);
			allCubes.Add(cube);
		}
	}
	
	void AddFalling(GameObject obj)
	{
		fallingCubes.Add(obj);
	}
	
	void RemoveFalling(GameObject obj)
	{
		if(fallingCubes.Contains(obj))
		{
			fallingCubes.Remove(obj);
		}
	}
	
	
	
	/// <summary>
	/// Drops the cubes above (xCo,yCo) in column yCo by N cells. Scanning up from xCo, it finds the
	/// first wall or chain and whether any open cell lies above it. With such a blocker, only
	/// unchained cubes up to it fall; without one, all cubes above fall. Unless an open cell lies
	/// above a blocker, N new cubes spawn for the top open cells while allCubes stays under the
	/// cap.
	/// </summary>
	public void FallNLevel(int xCo,int yCo,int N)
	{
		bool wallAbove=false;
		bool openAboveWall=false;
		int wallX=0;
		GameCube gc;
		for(int i=xCo;i<row;i++)
		{
			if(wallAbove)
			{
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo) 
				|| StageManager.GetInstance().BackgroundBlockChain(i,yCo)
				|| StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
				|| StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					continue;
				}else{
					openAboveWall=true;
				}
			}else{
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo) 
				|| StageManager.GetInstance().BackgroundBlockChain(i,yCo)
				|| StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
				|| StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					wallAbove=true;
					wallX=i;
				}else{
				}
			}
		}
		
		foreach(GameObject go in allCubes)
		{
			gc=go.GetComponent(typeof(GameCube)) as GameCube;
			if(gc.GetCOY()==yCo&&gc.GetCOX()>xCo)
			{
				if(wallAbove)
				{
					if(gc.GetCOX()<=wallX&&!StageManager.GetInstance().BackgroundBlockChain(gc.GetCOX(),gc.GetCOY()) 
					&& !StageManager.GetInstance().BackgroundBlockDChain(gc.GetCOX(),gc.GetCOY()) 
					&& !StageManager.GetInstance().BackgroundBlockTChain(gc.GetCOX(),gc.GetCOY()))
					{
					
						_data[gc.GetCOX(),gc.GetCOY()]=GAME_CUBE_NONE;
						gc.FallNLevel(N);
						Debug.Log("FallNLevel  [x="+xCo+",y="+yCo+"]    DO");
					}
				}else{
					_data[gc.GetCOX(),gc.GetCOY()]=GAME_CUBE_NONE;
					gc.FallNLevel(N);
					Debug.Log("FallNLevel  [x="+xCo+",y="+yCo+"]    DO");
				}
			}
		}
		//fall one cube yiti
		if(!openAboveWall)
		{
			int wallBeyong=0;
			for(int i=row-1;i>=0;i--)
			{//count the fall number
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo)
				||StageManager.GetInstance().BackgroundBlockChain(i,yCo)
				||StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
				||StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					wallBeyong++;
				}else{
					break;
				}
			}
			GameObject cube;
			GameCube cgc;
			int type;
			for(int i=0;i<N;i++)
			{
				if(allCubes.Count < row*colum+StageManager.GetInstance().WallBlockNum)
				{
					type=GenerateRandomType();
					
					cube=Instantiate(cubePrefab) as GameObject;
					cube.transform.parent=_gamePanel.transform;
					cube.transform.localScale=new Vector3(1f,1f,1f);
					cube.transform.localPosition=new Vector3((yCo+1)*tileWidth-tileWidth/2,BIRTH_PLACE_OFFSET+fallingCubes.Count*tileWidth,0);
					cgc=cube.GetComponent(typeof(GameCube)) as GameCube;
					// Targets count down from the top open cell: with row 9, no blocked top cells
					// and N 3, the new cubes aim at 6, 7 and 8.
					cgc.SetGameCoordinate(row-1-wallBeyong-(N-i-1),yCo);
					cgc.StartMove(1);
					cgc.SetCubeType(type);
					Debug.Log("NotifyCubeNChained  fall n Level birth a cube,["+(row-1-wallBeyong-(N-i-1))+","+yCo+"]");
					AddFalling(cube);
					allCubes.Add(cube);
				}
			}
		}
	}
	
	/// <summary>
	/// Uses the same scan as FallNLevel but drops one level and spawns at most one cube. Here the
	/// count of blocked top cells includes chained cells only while they hold an object.
	/// </summary>
	public void FallOneLevel(int xCo,int yCo)
	{
		bool wallAbove=false;
		bool openAboveWall=false;
		int wallX=0;
		GameCube gc;
		for(int i=xCo;i<row;i++)
		{
			if(wallAbove)
			{
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo) 
				|| StageManager.GetInstance().BackgroundBlockChain(i,yCo)
				|| StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
				|| StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					continue;
				}else{
					openAboveWall=true;
				}
			}else{
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo) 
				|| StageManager.GetInstance().BackgroundBlockChain(i,yCo)
				|| StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
				|| StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					wallAbove=true;
					wallX=i;
				}else if(_data[i,yCo]>=GAME_CUBE_TYPE1  && _data[i,yCo]<=_cubeTypeCount && _cubeData[i,yCo]!=null)
				{
				}
			}
		}
		
		foreach(GameObject go in allCubes)
		{
			gc=go.GetComponent(typeof(GameCube)) as GameCube;
			if(gc.GetCOY()==yCo&&gc.GetCOX()>xCo)
			{
				if(wallAbove)
				{
					if(gc.GetCOX()<=wallX&&!StageManager.GetInstance().BackgroundBlockChain(gc.GetCOX(),gc.GetCOY()) 
					&& !StageManager.GetInstance().BackgroundBlockDChain(gc.GetCOX(),gc.GetCOY()) 
					&& !StageManager.GetInstance().BackgroundBlockTChain(gc.GetCOX(),gc.GetCOY()))
					{
						_data[gc.GetCOX(),gc.GetCOY()]=GAME_CUBE_NONE;
						gc.FallOneLevel();
					}
				}else{
					_data[gc.GetCOX(),gc.GetCOY()]=GAME_CUBE_NONE;
					gc.FallOneLevel();
				}
			}
		}
		//fall one cube yiti
		if(!openAboveWall)
		{
			int wallBeyong=0;
			for(int i=row-1;i>=0;i--)
			{//count the fall number
				// With row 9 and only x 8 a wall, wallBeyong is 1 and the new cube targets 7.
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo)
				||CubeChain(i,yCo)
				||CubeDChain(i,yCo)
				||CubeTChain(i,yCo))
				{
					wallBeyong++;
				}else{
					break;
				}
			}
			
			if(allCubes.Count < row*colum+StageManager.GetInstance().WallBlockNum)
			{
				int type=GenerateRandomType();
				
				GameObject cube=Instantiate(cubePrefab) as GameObject;
				cube.transform.parent=_gamePanel.transform;
				cube.transform.localScale=new Vector3(1f,1f,1f);
				cube.transform.localPosition=new Vector3((yCo+1)*tileWidth-tileWidth/2,BIRTH_PLACE_OFFSET+fallingCubes.Count*tileWidth,0);
				GameCube cgc=cube.GetComponent(typeof(GameCube)) as GameCube;
				cgc.SetGameCoordinate(row-1-wallBeyong,yCo);
				cgc.StartMove(1);
				cgc.SetCubeType(type);
				AddFalling(cube);
				allCubes.Add(cube);
			}
		}
	}
	
	/// <summary>
	/// Shows the move stored by the last successful CheckIfCanSwitch.
	/// </summary>
	public void Hint()
	{
		GameHint.GetInstance().Show(hintX,hintY,hintDirection);
	}
	
	/// <summary>
	/// True when the cell holds a cube that is not moving.
	/// </summary>
	public bool ISStatic(int xCo,int yCo)
	{
		if(xCo<0||xCo>=row){return false;}
		if(yCo<0||yCo>=colum){return false;}
		
		if(_cubeData[xCo,yCo]!=null)
		{
			GameCube gc=_cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			if(!gc.IsMoving())
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True if the cube reports destroying or the cell carries the destroying marker, so the time
	/// between NotifyDestroying and the cube's own state is covered.
	/// </summary>
	public bool ISDestroying(int xCo,int yCo)
	{
		if(xCo<0||xCo>=row){return false;}
		if(yCo<0||yCo>=colum){return false;}
		
		if(_cubeData[xCo,yCo]!=null)
		{
			GameCube gc=_cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			if(gc.IsDestroying())
			{
				return true;
			}
		}
		return _data[xCo,yCo]==GAME_CUBE_DESTROYING;
	}
	
	/// <summary>
	/// In time mode the pause moment is kept so GameResume can shift the start time; outside it,
	/// paused time stays in the elapsed total.
	/// </summary>
	public void GamePause()
	{
		_gamePause=true;
		if(timeMode)
		{
			backupPauseTime=System.DateTime.Now;
		}
	}
	
	public void GameResume()
	{
		// Moving the start later by the paused span removes that span from elapsed time; a 12.5 s
		// pause moves it 12.5 s.
		if(timeMode)
		{
			System.DateTime today=System.DateTime.Now;
			_gameStartTime=_gameStartTime.AddMilliseconds(today.Subtract(backupPauseTime).TotalMilliseconds);
		}
		_gamePause=false;
	}
	
	public bool IsGamePause()
	{
		return _gamePause;
	}
	
	/// <summary>
	/// Stops play and destroys the cubes and the background without starting a new fill.
	/// </summary>
	public void GameDestroy()
	{
		_gamePause=false;
		_gamePlaying=false;
		
		int count=_gamePanel.transform.childCount;
		for(int i=0;i<count;i++)
		{
			GameObject go=_gamePanel.transform.GetChild(i).gameObject;
			if(go==null){continue;}
			
			GameCube gc=go.GetComponent(typeof(GameCube)) as GameCube;
			if(gc!=null)
				gc.DestroyMeIm();
		}
		
		if(_cubeBackground!=null)
		{
			GameObject.Destroy(_cubeBackground);
		}

		DestroyGameBackground();
	}
	
	public void GameDestroyDelay(int frames)
	{
	}
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so damage is 12 to 17.
	/// </summary>
	public int GetCubeDamage()
	{
		return Random.Range(12,18);
	}

	/// <summary>
	/// Each result code triggers its own grant or message. NNNNC codes add that many corns; other
	/// codes grant ad removal, a time upgrade or all of them, or show a failure or restore message.
	/// Every listed code clears IAPConnection's Purchasing flag, while an unlisted code changes
	/// nothing. error appears only in the failure message.
	/// </summary>
	public void PurchaseCorns(string result,string error=null)
	{	
		Debug.Log("PurchaseCorns   callback result="+result);
		if(result.Equals("2000C"))
		{
			UserManager.GetInstance().AddCorns(2000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
		}else if(result.Equals("5000C"))
		{
			UserManager.GetInstance().AddCorns(5000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
		}else if(result.Equals("12000C"))
		{
			UserManager.GetInstance().AddCorns(12000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
		}else if(result.Equals("21000C"))
		{
			UserManager.GetInstance().AddCorns(21000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
		}else if(result.Equals("32000C"))
		{
			UserManager.GetInstance().AddCorns(32000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
		}else if(result.Equals("45000C"))
		{
			UserManager.GetInstance().AddCorns(45000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
		}else if(result.Equals("99999C"))
		{
			UserManager.GetInstance().AddCorns(99999);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
		}else if(result.Equals("IADRemove"))
		{//add iad
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
			AdBannerManager.GetInstance().DisableAd();
		}else if(result.Equals("2MIN"))
		{//add time limit
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
			UserManager.GetInstance().Plus2Min=true;
		}else if(result.Equals("5MIN"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
			UserManager.GetInstance().Plus5Min=true;
		}else if(result.Equals("FULL"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
			UserManager.GetInstance().Plus5Min=true;
			AdBannerManager.GetInstance().DisableAd();
			UserManager.GetInstance().AddCorns(99999);
		}else if(result.Equals("FAIL"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase failed! ["+error+"]");
			IAPConnection.GetInstance().Purchasing=false;
		}else if(result.Equals("RESTORE-F"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore failed!");
			IAPConnection.GetInstance().Purchasing=false;
		}else if(result.Equals("RESTORE-I"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
			AdBannerManager.GetInstance().DisableAd();
		}else if(result.Equals("RESTORE-2M"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
			UserManager.GetInstance().Plus2Min=true;
		}else if(result.Equals("RESTORE-MM"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing=false;
			UserManager.GetInstance().Plus5Min=true;
		}
	}
	
	/// <summary>
	/// Turning the mode off moves the ChuiScript instance to local (0,2000,-2) and puts both
	/// coordinates back to their starting -1.
	/// </summary>
	public bool ChuiMode
	{
		get{return chuiMode;}
		set
		{
			chuiMode=value;
			if(!chuiMode)
			{
				ChuiScript.GetInstance().transform.localPosition=new Vector3(0,2000,-2f);
				chuiX=chuiY=-1;
			}
		}
	}
	
	public int ChuiX
	{
		get{return chuiX;}
		set{chuiX=value;}
	}
	
	public int ChuiY
	{
		get{return chuiY;}
		set{chuiY=value;}
	}
}

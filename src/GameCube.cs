/*
 * Drives one board tile: its grid cell, type, movement, destruction, falling and input. Each frame
 * Update eases the tile toward GameEngine.GetCubePosition(_xCo, _yCo), speeding up as it goes, and
 * reports arrival through CubeAtPosition. Destruction takes two steps: DestroyMe records where the
 * tile is and flags it, and then Update shakes the tile for a set number of frames. After that,
 * InvokeDestroyEffect either peels one chain layer, so the tile survives, or spawns effects before
 * NotifyDestroyed removes the tile. Falls lower _xCo and start moving a few frames later. Presses
 * start either a Chui-mode hit or a drag that OnGUI resolves into a direction.
 */
using UnityEngine;

public class GameCube : MonoBehaviour
	{
		/// <summary>
		/// Growth factor for _speedFactor; StartFall and SetOrignalPosition also use it as the
		/// starting factor.
		/// </summary>
		const float SPEED_FACTOR_STEP = 1.2f;
		/// <summary>
		/// A pending destroy fires when its frame counter reaches this value plus _delayFrames.
		/// </summary>
		const int PENDING_DESTROY_FRAME_COUNT = 15;
		const int PENDING_DESTROY_FRAME_COUNT_FALL = 15;
		/// <summary>
		/// Frames between FallOneLevel or FallNLevel and the call to StartFall.
		/// </summary>
		const int PENDING_FALL_FRAME_COUNT = 3;
		
		/// <summary>
		/// Idle animation kinds used by CheckSniff; only HOR, VER and ROTATE change the transform.
		/// </summary>
		const int SNIFF_TYPE_NONE = 0;
		const int SNIFF_TYPE_HOR = 1;
		const int SNIFF_TYPE_VER = 2;
		const int SNIFF_TYPE_SCALE = 3;
		const int SNIFF_TYPE_HOR_SCALE = 4;
		const int SNIFF_TYPE_VER_SCALE = 5;
		const int SNIFF_TYPE_ROTATE = 6;
		/// <summary>
		/// CheckSniff starts an animation when Random.Range(0, 10000) equals _type, so the odds are
		/// 1 in 10000 per idle call.
		/// </summary>
		const int SNIFF_RATE_MAX = 10000;
		
		/// <summary>
		/// Returned by CheckDirection and passed to NotifyCubeDragged.
		/// </summary>
		public const int TOUCH_DIRECTION_UP = 1;
		public const int TOUCH_DIRECTION_DOWN = 2;
		public const int TOUCH_DIRECTION_LEFT = 3;
		public const int TOUCH_DIRECTION_RIGHT = 4;
		
		/// <summary>
		/// Burst prefabs picked by _type: 1 red, 2 purple, 3 green, 4 yellow, 5 blue, and 6 or 7
		/// Ori.
		/// </summary>
		public GameObject DestroyEffectRed;		
		public GameObject DestroyEffectBlue;
		public GameObject DestroyEffectYellow;
		public GameObject DestroyEffectGreen;
		public GameObject DestroyEffectOri;
		public GameObject DestroyEffectPurple;
		/// <summary>
		/// Spawned by DestroyMe when the pending destroy begins.
		/// </summary>
		public GameObject DestroyingEffectPrefab;
		/// <summary>
		/// Spawned when a T chain layer is broken down to Chain2.
		/// </summary>
		public GameObject DestroyRockPrefab;
		
		/// <summary>
		/// _xCo/_yCo is the target cell. _prevCOX/_prevCOY is the last cell where the tile came to
		/// rest, and -1 until the first arrival. _lastCOX/_lastCOY is the cell saved by DestroyMe.
		/// </summary>
		int _xCo;
		int _yCo;
		int _prevCOX;
		int _prevCOY;
		int _lastCOX;
		int _lastCOY;
				
		int _currentPosX;
		int _currentPosY;
				
		bool _moving;
		/// <summary>
		/// Base speed; FallOneLevel and FallNLevel replace it with the engine's fall speed.
		/// </summary>
		float _moveSpeed;
		float _speedFactor = 1.0f;
		/// <summary>
		/// Set on the first arrival, so the landing sound plays once per tile.
		/// </summary>
		bool _falled;
		
		int _type;
		
		bool _pendingDestroy;
		int _pendingDestroyFrameCount;		
		bool _destroying;
		
		bool _pendingFall;
		bool _falling;
		int _pendingFallFrameCount;		
		/// <summary>
		/// While set, the target y is -400, MoveSpeed is cut to a tenth and arrival is not reported
		/// to the engine.
		/// </summary>
		bool _fallingClear;
		
		/// <summary>
		/// Extra frames added to PENDING_DESTROY_FRAME_COUNT; repeated DestroyMe calls keep the
		/// largest.
		/// </summary>
		int _delayFrames;
		
		/// <summary>
		/// Position saved by DestroyMe; the shake centres on it, and it is restored if a chain
		/// absorbs the hit.
		/// </summary>
		Vector3 lastPosition;
		
		//表示一些图形效果
		int _sniff;
		/// <summary>
		/// _sniffHorAmt is the current offset: pixels for HOR and VER, and an amount added to the
		/// quaternion z for ROTATE.
		/// </summary>
		bool _sniffFlag;
		float _sniffHorAmt;
		float _sniffHorAmtMax;
		Vector3 _sniffOriPosition;
		
		Quaternion _sniffOriRotate;
		Vector3 _sniffOriScale;
		float _sniffRotateAmt;
		float _sniffRotateAmttMax;
		
		UILabel _label;
		/// <summary>
		/// Set when a press begins in OnPress; OnGUI clears it once the release has been turned
		/// into a drag.
		/// </summary>
		bool _press;
		Vector3 _touchStartPosition;
		/// <summary>
		/// Random.Range(-5, 5) gives whole numbers from -5 to 4, so the shake offsets run from -3
		/// to 2.4 on each axis.
		/// </summary>
		float destroyingShakeFactor = 0.6f;
		/// <summary>
		/// The "ForeGround" child sprite, cached by the Enable/DisableChain methods; _rotation
		/// spins it only after EnableChain3.
		/// </summary>
		UISprite _foregroundSprite;
		bool _rotation;
						
		// Use this for initialization
		void Start () {	
			// -1 in _prevCOX/_prevCOY marks a tile that has never settled, and StartFall passes
			// those values to the engine.
			_moveSpeed = GameEngine.GetInstance().GetCubeMoveSpeed();
			_pendingDestroy = false;
			_pendingFall = false;
			_falling = false;
			_destroying = false;
			_fallingClear =false;
			_press = false;
			_prevCOX = -1;
			_prevCOY = -1;
			
			_sniffOriPosition = transform.localPosition;
		}
		
		// Update is called once per frame
		void Update () {
			// While paused, the destroy and fall frame counters stop as well.
			if (GameEngine.GetInstance().IsGamePause ()) {
				return;
			}
			
			// A negative coordinate means no cell is assigned, so the tile does nothing.
			if (_xCo < 0 || _yCo < 0) {
				return;
			}
			
			// A pending destroy takes over the frame: no fall or movement is processed until it
			// ends.
			if (_pendingDestroy) {
				bool chained = false;
				
				_pendingDestroyFrameCount ++;
				// With _delayFrames 5 the effect fires on frame 20; the == test fires it only
				// once.
				if (_pendingDestroyFrameCount == PENDING_DESTROY_FRAME_COUNT + _delayFrames) {
					chained = InvokeDestroyEffect (false);					
					MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_SAND,100,3);
				}
				
				// A chain layer absorbed the hit, so the tile stays in its cell, goes back to its
				// saved position and leaves the pending state.
				if (chained) {										
					_pendingDestroy = false;
					_pendingDestroyFrameCount = 0;
					transform.localPosition = lastPosition;
					return;
				}
				
				// Same frame as the effect: the engine is notified and the object destroyed; the
				// shake below still runs this frame.
				if (_pendingDestroyFrameCount == PENDING_DESTROY_FRAME_COUNT + _delayFrames) {
					NotifyDestroyed ();
				}							
				
				transform.localPosition = new Vector3 (lastPosition.x + UnityEngine.Random.Range (-5, 5) * destroyingShakeFactor,
					lastPosition.y + UnityEngine.Random.Range (-5, 5) * destroyingShakeFactor, lastPosition.z);										
				return;
			}
			
			
			
			// No return here, so a tile that is still moving keeps moving while the fall countdown
			// runs.
			if (_pendingFall) {
				_pendingFallFrameCount ++;
				if (_pendingFallFrameCount == PENDING_FALL_FRAME_COUNT) {
					StartFall ();
					_pendingFall = false;
				}
			}
			
			
			if (_rotation == true) {
				// Spins the Chain3 overlay 20 degrees per second.
				_foregroundSprite.transform.Rotate (new Vector3 (0, 0, 1.0f), 20 * Time.deltaTime);		
				_foregroundSprite.MarkAsChanged ();
			}
			
						
			if (_moving) {
				Vector3 targetPos = GameEngine.GetInstance().GetCubePosition(_xCo, _yCo);			
				
				// A fall-clear keeps x but aims below the board.
				if (_fallingClear) {
					targetPos = new Vector3(targetPos.x, -400, targetPos.z);
				}
				
				// Exact float equality works because each step snaps onto the target once the
				// remaining distance is smaller than the step.
				if (transform.localPosition.x == targetPos.x) {
					if (transform.localPosition.y == targetPos.y) {
						_moving = false;
						_falling = false;
						// Only a normal arrival registers the tile at its cell with the engine.
						if (!_fallingClear) {
							GameEngine.GetInstance().CubeAtPosition(_xCo, _yCo, _type, gameObject);	
						} else {
							_fallingClear = false;
						}
						
						// Records the resting cell, which a later StartFall reports as the cell
						// being left.
						_prevCOX = _xCo;
						_prevCOY = _yCo;
						
						if (_falled == false) {
							_falled = true;
							MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_FALL_GROUND, 100, 3);	
						}	
						return;
					}
				}	
				
				// Each read of MoveSpeed multiplies the speed factor by SPEED_FACTOR_STEP, so the
				// tile accelerates and moving on both axes accelerates twice per frame. An axis grows
				// it twice a frame and compares the distance with the step it takes, so the tile
				// stops on its cell instead of passing it.
				if (transform.localPosition.x != targetPos.x) {
					// With _moveSpeed 100, deltaTime 0.02 and factor 1.2, the step is
					// 100*1.2*0.02*1.2 = 2.88. The factor ends the frame at 1.728, so the next
					// step is 4.15.
					float step = MoveSpeed * SPEED_FACTOR_STEP;
					_speedFactor *= SPEED_FACTOR_STEP;
					if (transform.localPosition.x > targetPos.x) {
						if (transform.localPosition.x - targetPos.x < step) {
							// Moving forces z to 0.
							transform.localPosition = new Vector3 (targetPos.x ,transform.localPosition.y, 0);
						} else {
							transform.localPosition = new Vector3 (transform.localPosition.x - step,transform.localPosition.y, 0);
						}
					} else {
						if (targetPos.x - transform.localPosition.x  < step) {
							transform.localPosition = new Vector3 (targetPos.x ,transform.localPosition.y, 0);
						} else {
							transform.localPosition = new Vector3 (transform.localPosition.x + step,transform.localPosition.y, 0);
						}
					}
				}		
								
				if (transform.localPosition.y != targetPos.y) {
					float step = MoveSpeed * SPEED_FACTOR_STEP;
					_speedFactor *= SPEED_FACTOR_STEP;
					if (transform.localPosition.y > targetPos.y) {
						if (transform.localPosition.y - targetPos.y < step) {
							transform.localPosition = new Vector3 (transform.localPosition.x , targetPos.y, 0);
						} else {
							transform.localPosition = new Vector3 (transform.localPosition.x , transform.localPosition.y - step, 0);
						}
					} else {
						if (targetPos.y - transform.localPosition.y < step) {
							transform.localPosition = new Vector3 (transform.localPosition.x , targetPos.y, 0);
						} else {
							transform.localPosition = new Vector3 (transform.localPosition.x , transform.localPosition.y + step, 0);
						}
					}
				}
				
			}
			
		}
		
		/// <summary>
		/// Idle wobble that runs only while the tile is at rest. HOR and VER count 0 to 5, flip at
		/// over 4, run down to -5 and flip again. Each return to 0 calls StopSniff with a
		/// one-in-four chance.
		/// </summary>
		void CheckSniff() {
			if (_pendingFall || _pendingDestroy || _moving)
				return;
			
			if (_sniff > 0) {
				switch (_sniff) {
				case SNIFF_TYPE_HOR:
					if (_sniffFlag) {
						_sniffHorAmt ++;
						if (_sniffHorAmt > _sniffHorAmtMax)
							_sniffFlag = !_sniffFlag;
					} else {
						_sniffHorAmt --;
						if (_sniffHorAmt < -_sniffHorAmtMax)
							_sniffFlag = !_sniffFlag;
					}
					// Offsets are applied to the position saved when the wobble began, not added
					// to the current position.
					transform.localPosition = new Vector3(_sniffOriPosition.x + _sniffHorAmt, _sniffOriPosition.y, _sniffOriPosition.z);
					if (_sniffHorAmt == 0 && UnityEngine.Random.Range(0, 4) == 1)
						StopSniff();
					break;
				case SNIFF_TYPE_VER:
					if (_sniffFlag) {
						_sniffHorAmt ++;
						if (_sniffHorAmt > _sniffHorAmtMax)
							_sniffFlag = !_sniffFlag;
					} else {
						_sniffHorAmt --;
						if (_sniffHorAmt < -_sniffHorAmtMax)
							_sniffFlag = !_sniffFlag;
					}
					transform.localPosition = new Vector3(_sniffOriPosition.x, _sniffOriPosition.y + _sniffHorAmt, _sniffOriPosition.z);
					if (_sniffHorAmt == 0 && UnityEngine.Random.Range(0, 4) == 1)
						StopSniff();
					break;
				case SNIFF_TYPE_SCALE:
					break;
				case SNIFF_TYPE_HOR_SCALE:
					break;
				case SNIFF_TYPE_VER_SCALE:
					break;
				case SNIFF_TYPE_ROTATE:
					if (_sniffFlag) {
						_sniffHorAmt += 0.05f;
						if (_sniffHorAmt > _sniffHorAmtMax)
							_sniffFlag = !_sniffFlag;
					} else {
						_sniffHorAmt -= 0.05f;
						if (_sniffHorAmt < -_sniffHorAmtMax)
							_sniffFlag = !_sniffFlag;
					}
					// ROTATE moves in steps of 0.05 and writes the offset straight into the
					// quaternion's z component.
					transform.localRotation = new Quaternion(_sniffOriRotate.x, _sniffOriRotate.y, _sniffOriRotate.z + _sniffHorAmt, _sniffOriRotate.w);
					if (_sniffHorAmt < 0.05f && _sniffHorAmt > -0.05f && UnityEngine.Random.Range(0, 4) == 1) 
						StopSniff();
					
					break;
				}
			} else {
				if (UnityEngine.Random.Range(0, SNIFF_RATE_MAX) == _type) {
					// Random.Range(0, 7) gives 0 to 6, and only 1, 2 and 6 set up any state.
					_sniff = UnityEngine.Random.Range(0, 7);
					switch (_sniff) {
					case SNIFF_TYPE_HOR:
						_sniff = SNIFF_TYPE_HOR;
						_sniffHorAmt = 0;
						
						_sniffFlag = true;
						_sniffHorAmtMax = 4;
						_sniffOriPosition = transform.localPosition;
						break;
					case SNIFF_TYPE_VER:
						_sniff = SNIFF_TYPE_VER;
						_sniffHorAmt = 0;
					
						_sniffFlag = true;
						_sniffHorAmtMax = 4;
						_sniffOriPosition = transform.localPosition;
						break;
					case SNIFF_TYPE_SCALE:
						break;
					case SNIFF_TYPE_HOR_SCALE:
						break;
					case SNIFF_TYPE_VER_SCALE:
						break;
					case SNIFF_TYPE_ROTATE:
						_sniff = SNIFF_TYPE_ROTATE;
						_sniffHorAmt = 0;
						
						_sniffFlag = true;
						_sniffHorAmtMax = 4;
						_sniffOriRotate = transform.localRotation;
						break;
					}
				}
			}
		}
		
		public void StopSniff() {
		}

		void OnClick() {
		}
		
		void OnPress (bool press) {					
			// Presses are ignored while the tile is moving.
			if (_moving) {
				return;	
			}
			
			// In Chui mode, the first press moves the ChuiScript marker onto this tile and stores
			// its cell. A second press on the stored cell spends the cost, destroys the tile and
			// leaves the mode.
			if (GameEngine.GetInstance().ChuiMode) {
				if (press) {
					if (GameEngine.GetInstance().ChuiX == _xCo && GameEngine.GetInstance().ChuiY == _yCo) {
						DestroyByChui();
						GameEngine.GetInstance().ChuiMode = false;
					} else {
						ChuiScript.GetInstance().transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -2);	
						GameEngine.GetInstance().ChuiX = _xCo;
						GameEngine.GetInstance().ChuiY = _yCo;
					}
				}
				return;
			}
			
			// A true result means the engine handled the click, so no drag starts.
			if (GameEngine.GetInstance().NotifyClickCube(_xCo, _yCo, gameObject)) {
				return;
			}
			
			// Touch Began records the start point; Ended clears the press.
			if (Input.touchCount > 0) {
				for (int i = 0; i < Input.touchCount; i ++) {			
					if (Input.GetTouch (i).phase == TouchPhase.Began) {	
						Debug.Log ("OnPress  enter");				
						_press = true;
						_touchStartPosition = Input.GetTouch (i).position;
					}
					if (Input.GetTouch (i).phase == TouchPhase.Ended) {						
						Debug.Log ("OnRelease  enter");						
						_press = false;
					}
				}
			} 
			
			
			// This runs after the touch loop and wins: _press ends true only if mouse button 0
			// went down this frame.
			if (Input.GetMouseButtonDown (0)) {									
				_press = true;
				_touchStartPosition = Input.mousePosition;
			} else {				  				
				_press = false; 				
			}
		}
		
		void OnGUI() {						
			// A finished touch on finger 0 is turned into a drag direction, but no drag is sent
			// while the tile is pending destroy.
			if (_press && Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {	
					
					int dir = CheckDirection (_touchStartPosition, Input.GetTouch (0).position);
					
					if (!_pendingDestroy) {
						GameEngine.GetInstance ().NotifyCubeDragged (_xCo, _yCo, dir, gameObject);
					}
					_press = false;		
				}
			}
			
			// The mouse release is handled the same way, using the current mouse position as the
			// end point.
			if (_press && Event.current.type == EventType.MouseUp) {
				_press = true;
				
				
				int dir = CheckDirection (_touchStartPosition, Input.mousePosition);
							
				if (!_pendingDestroy) {
					GameEngine.GetInstance ().NotifyCubeDragged (_xCo, _yCo, dir, gameObject);
				} else {
					Debug.Log("drag    pending destroy");
				}
				_press = false;
			}
		}
		
		/// <summary>
		/// Picks the dominant axis of the move. (30, -10) gives RIGHT, and a tie such as (10, 10)
		/// goes vertical, giving UP. A zero move gives DOWN.
		/// </summary>
		int CheckDirection(Vector3 start, Vector3 end) {
			Vector3 dir = end - start;
			if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y)) {
				if (dir.x > 0) {
					return TOUCH_DIRECTION_RIGHT;
				} else {
					return TOUCH_DIRECTION_LEFT;
				}
			} else {
				if (dir.y > 0) {
					return TOUCH_DIRECTION_UP;
				} else {
					return TOUCH_DIRECTION_DOWN;
				}
			}
		}
		
		/// <summary>
		/// The cost is spent first. Chain layers are then checked in order: Chain is removed, D
		/// chain drops to Chain1 and T chain drops to Chain2. Only a tile with no chain is
		/// destroyed, at once and without the pending shake.
		/// </summary>
		void DestroyByChui() {
			UserManager.GetInstance ().UseCorns (UserManager.GetInstance().CHUI_COST_CORNS);
			
			if (StageManager.GetInstance().BackgroundBlockChain(_xCo, _yCo)) {
				Debug.Log ("DestroyByChui   chain1");
				DisableChain ();
				StageManager.GetInstance().SetBackgroundBlank (_xCo, _yCo);
				// The engine is told that the tile lost its last chain while keeping its type.
				GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);			
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT,100,2);
				
				return;
			}
			
			if (StageManager.GetInstance().BackgroundBlockDChain(_xCo, _yCo)) {
				Debug.Log ("DestroyByChui   d chain");
				EnableChain1 ();
				StageManager.GetInstance().SetBackgroundChain1 (_xCo, _yCo);
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT,100,2);
				return;
			}
			
			if (StageManager.GetInstance().BackgroundBlockTChain(_xCo, _yCo)) {
				Debug.Log ("DestroyByChui   T chain");
				EnableChain2 ();
				StageManager.GetInstance().SetBackgroundChain2 (_xCo, _yCo);
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK,100,2);
				
				//破碎的帧动效
				GameObject effect = Instantiate (DestroyRockPrefab) as GameObject;
				effect.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
				return;
			}			    
			
			GameObject obj = null;
			
			switch (_type) {
			case 1:
				obj = Instantiate(DestroyEffectRed) as GameObject;
				break;
			case 2:
				obj = Instantiate(DestroyEffectPurple) as GameObject;
				break;
			case 3:
				obj = Instantiate(DestroyEffectGreen) as GameObject;
				break;
			case 4:
				obj = Instantiate(DestroyEffectYellow) as GameObject;
				break;
			case 5:
				obj = Instantiate(DestroyEffectBlue) as GameObject;
				break;
			case 6:
				obj = Instantiate(DestroyEffectOri) as GameObject;
				break;	
			case 7:
				obj = Instantiate(DestroyEffectOri) as GameObject;
				break;	
			}
			
			obj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
			// Must come before SetCubeType, because InvokeCubeAttack reads _type to decide on the
			// bullet.
			InvokeCubeAttack();
			SetCubeType(GameEngine.GAME_CUBE_NONE);
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_DESTROY,100,1);
			// Reports the current cell, since DestroyMe never ran to save _lastCOX/_lastCOY.
			GameEngine.GetInstance().NotifyCubeDestroyed(_xCo, _yCo, gameObject, _xCo, _yCo, true);
			Destroy (gameObject);
		}
		
		void NotifyDestroyed() {			
			// Uses the cell saved by DestroyMe, which a fall during the countdown can have moved
			// away from _xCo.
			GameEngine.GetInstance ().NotifyCubeDestroyed (_xCo, _yCo, gameObject, _lastCOX, _lastCOY, true);
			Destroy (gameObject);
		}
		
		/// <summary>
		/// With destroying set, only the start-of-destroy effect plays. Otherwise the chain checks
		/// match DestroyByChui and return true when a layer took the hit. With no chain, the burst
		/// and bullet are spawned, the type is cleared, the engine gets the burst object and false
		/// is returned so Update removes the tile.
		/// </summary>
		bool InvokeDestroyEffect(bool destroying = false) {				    
			GameObject obj = null;
			if (destroying) {
				obj = Instantiate(DestroyingEffectPrefab) as GameObject;
				obj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_DESTROYING,10,1);
				return false;
			}
			
			if (StageManager.GetInstance().BackgroundBlockChain(_xCo, _yCo)) {
				Debug.Log ("InvokeDestroyEffect   chain1");
				DisableChain ();
				StageManager.GetInstance().SetBackgroundBlank (_xCo, _yCo);
				GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);			
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT,100,2);
				
				return true;
			}
			
			if (StageManager.GetInstance().BackgroundBlockDChain(_xCo, _yCo)) {
				Debug.Log ("InvokeDestroyEffect   d chain");
				EnableChain1 ();
				StageManager.GetInstance().SetBackgroundChain1 (_xCo, _yCo);
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT,100,2);
				return true;
			}
			
			if (StageManager.GetInstance().BackgroundBlockTChain(_xCo, _yCo)) {
				Debug.Log ("DestroyByChui   T chain");
				EnableChain2 ();
				StageManager.GetInstance().SetBackgroundChain2 (_xCo, _yCo);
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK,100,2);
				
				//破碎的帧动效
				GameObject effect = Instantiate (DestroyRockPrefab) as GameObject;
				effect.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
				return true;
			}			    
	
			switch (_type) {
			case 1:
				obj = Instantiate(DestroyEffectRed) as GameObject;
				break;
			case 2:
				obj = Instantiate(DestroyEffectPurple) as GameObject;
				break;
			case 3:
				obj = Instantiate(DestroyEffectGreen) as GameObject;
				break;
			case 4:
				obj = Instantiate(DestroyEffectYellow) as GameObject;
				break;
			case 5:
				obj = Instantiate(DestroyEffectBlue) as GameObject;
				break;
			case 6:
				obj = Instantiate(DestroyEffectOri) as GameObject;
				break;
			case 7:
				obj = Instantiate(DestroyEffectOri) as GameObject;
				break;
			}
			
			
			
			obj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
			
			//销毁发射子弹
			InvokeCubeAttack();
			SetCubeType(GameEngine.GAME_CUBE_NONE);
			
			GameEngine.GetInstance().NotifyDestroying(_xCo, _yCo, obj);
			
			return false;
		}
		
		/*
		 * 发射子弹
		 */
		void InvokeCubeAttack() {
			// Only type 5 fires: the engine's cubeBuletFire prefab is placed under the UI camera
			// at unit scale and at this tile, with a score of 1.
			GameObject attack;
			if (_type == 5) {
				attack = Instantiate(GameEngine.GetInstance().cubeBuletFire) as GameObject; 
		
			} else {
				return;
			}
			
			attack.transform.parent = UIManager.GetInstance().GetUICamera().transform;
			attack.transform.localScale = new Vector3(1,1,1);
			
	
			attack.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
			
			ScoreBulet scoreBt = attack.GetComponent(typeof(ScoreBulet)) as ScoreBulet;
			scoreBt.SetScore(1);
		}
		
		public void SetOrignalPosition(Vector3 v) {
			// Starts a move toward the current cell with the base starting factor.
			_moving = true;
			_speedFactor = SPEED_FACTOR_STEP;
		}
		 
		public void SetGameCoordinate(int x, int y) {
			// Only sets the target; movement starts with StartMove.
			_xCo = x;
			_yCo = y;
		}
		
		public void StartMove(float fast = 1.0f) {
			StopSniff();
			_moving = true;
			// fast scales the starting factor, so fast 2 gives 2.4.
			_speedFactor = SPEED_FACTOR_STEP * fast;
		}
		
		public void StartFall() {
			_moving = true;
			_falling = true;
			_speedFactor = SPEED_FACTOR_STEP;
			// Reports the resting cell being left, not the new target.
			GameEngine.GetInstance ().NotifyFalling (_prevCOX, _prevCOY, gameObject);
		}
		
		public float MoveSpeed {
			// The getter changes state: each read returns base*factor*deltaTime, a tenth of that
			// in fall-clear, and then multiplies the factor by 1.2. In fall-clear, 100*1.2*0.02/10
			// gives 0.24.
			get {
				float temp;	
				if (_fallingClear) {
					temp = _moveSpeed * _speedFactor * Time.deltaTime/10f;
				} else {
					temp = _moveSpeed * _speedFactor * Time.deltaTime;
				}
				_speedFactor *= SPEED_FACTOR_STEP;
				return temp;
			}
		}
		
		public void FallNLevel(int n) {
			// Switches to the fall speed, lowers the row index by n and lets Update call StartFall
			// after PENDING_FALL_FRAME_COUNT frames.
			_moveSpeed = GameEngine.GetInstance().GetCubeFallSpeed();
			
			_xCo -= n;
			_pendingFall = true;
			_pendingFallFrameCount = 0;	
			
			StopSniff();
		}
		
		public void FallOneLevel() {
			// Same as FallNLevel with n = 1.
			_moveSpeed = GameEngine.GetInstance().GetCubeFallSpeed();
			
			_xCo --;	
			_pendingFall = true;	
			_pendingFallFrameCount = 0;					
			
			StopSniff();
		}
		
		public int GetCubeType() {
			return _type;
		}
		
		public void SetCubeType(int type) {
			// Requires a "Background" child with a UISprite and a UIImageButton on this object.
			// Types 1 to 7 use sprite "Cube<type>" for all button states; any other value removes
			// the background UISprite component.
			_type = type;
			
			GameObject o = transform.FindChild ("Background").gameObject; 
			UIImageButton b = gameObject.GetComponent(typeof(UIImageButton)) as UIImageButton;
			UISprite s = o.GetComponent(typeof(UISprite)) as UISprite;			
			switch (_type) {
			case 1:
				b.normalSprite = "Cube1";
				b.hoverSprite = "Cube1";
				b.pressedSprite = "Cube1";
				s.spriteName = "Cube1";
				break;
			case 2:
				b.normalSprite = "Cube2";
				b.hoverSprite = "Cube2";
				b.pressedSprite = "Cube2";
				s.spriteName = "Cube2";
				break;
			case 3:
				b.normalSprite = "Cube3";
				b.hoverSprite = "Cube3";
				b.pressedSprite = "Cube3";
				s.spriteName = "Cube3";
				break;
			case 4:
				b.normalSprite = "Cube4";
				b.hoverSprite = "Cube4";
				b.pressedSprite = "Cube4";
				s.spriteName = "Cube4";
				break;
			case 5:
				b.normalSprite = "Cube5";
				b.hoverSprite = "Cube5";
				b.pressedSprite = "Cube5";
				s.spriteName = "Cube5";
				break;
			case 6:
				b.normalSprite = "Cube6";
				b.hoverSprite = "Cube6";
				b.pressedSprite = "Cube6";
				s.spriteName = "Cube6";
				break;
			case 7:
				b.normalSprite = "Cube7";
				b.hoverSprite = "Cube7";
				b.pressedSprite = "Cube7";
				s.spriteName = "Cube7";
				break;
			default:
				Destroy(s);
				break;
			}
		}
		
		public void EnableChain1() {	
			// The three chain overlays differ only in sprite name and in whether Update spins
			// them.
			_foregroundSprite = transform.FindChild ("ForeGround").GetComponent(typeof(UISprite)) as UISprite;
			_foregroundSprite.alpha = 1;
			_foregroundSprite.spriteName = "Chain1";	
			_rotation = false;
		}
		
		public void EnableChain2() {
			_foregroundSprite = transform.FindChild ("ForeGround").GetComponent(typeof(UISprite)) as UISprite;
			_foregroundSprite.alpha = 1;
			_foregroundSprite.spriteName = "Chain2";	
			_rotation = false;	
		}
		
		public void EnableChain3() {
			_foregroundSprite = transform.FindChild ("ForeGround").GetComponent(typeof(UISprite)) as UISprite;
			_foregroundSprite.alpha = 1;
			_foregroundSprite.spriteName = "Chain3";	
			_rotation = true;
		}
		
		public void DisableChain() {
			// Hides the overlay by alpha alone; _rotation is left as it was.
			_foregroundSprite = transform.FindChild ("ForeGround").GetComponent(typeof(UISprite)) as UISprite;
			_foregroundSprite.alpha = 0;
		}
		
		public void DestroyMeIm() {
			// Removes the tile at once, with no effect and no engine notification.
			if (gameObject != null) {
				Destroy (gameObject);
			}
		}
		
		public void DestroyMe(int delayFrames) {
			StopSniff();
			// A repeat call while pending can only lengthen the delay: DestroyMe(2) then
			// DestroyMe(6) fires at frame 21. The counter is not reset.
			if (_pendingDestroy) {
				if (delayFrames > _delayFrames) {
					_delayFrames = delayFrames;
				}
				return;
			}
			_delayFrames = delayFrames;
			
			// The cell and position are saved before any later fall can change them.
			_lastCOX = _xCo;
			_lastCOY = _yCo;
			
			
			_pendingDestroy = true;
			
			lastPosition = transform.localPosition;
			
			_pendingDestroyFrameCount = 0;
			
			//播放背景消除动画
			InvokeDestroyEffect(true);
		}
		
		public void FallClear() {
			// Sends the tile below the board; _speedFactor keeps its current value.
			_fallingClear = true;
			_moving = true;
		}
		
		public int GetCOX() {
			return _xCo;
		}
		public int GetCOY() {
			return _yCo;
		}
		
		public bool IsMoving() {
			return _moving;
		}
		
		public bool IsDestroying() {
			return _pendingDestroy;
		}
		
		public bool IsFalling() {
			// Includes the countdown before StartFall, while _moving may still be false.
			return _falling || _pendingFall;
		}
		
		public int GetPrevX() {
			return _prevCOX;
		}
		public int GetPrevY() {
			return _prevCOY;
		}
	}

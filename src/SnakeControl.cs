/*
 * Drives a snake that runs along numbered path shapes ("SnakePath1", "SnakePath2", …) under the
 * "Container" object and bites out board platforms near the player, while a marked safe field
 * moves around the board. Start picks the first safe field and then does one of two things: it
 * plays a one-time cutscene path, or it parks the snake at the start of path 1. Each frame Update
 * moves the current path shape onto the player or the field chosen for destruction, speeds the
 * snake up once it is released, and moves to the next path when the snake reaches the end. Setting
 * ReleaseSnake starts an attack, and reading SnakeReachedPlayer fires ActionAfterSnakeAttacks once
 * per path. That destroys the target field, draws the next safe field a frame later, and ends the
 * level when the player is caught or too few fields remain.
 */
using UnityEngine;
using System.Collections;

public class SnakeControl : MonoBehaviour {
	
	public Transform startField;
	public delegate void SnakeHandler();
	/// <summary>
	/// Starts as an empty delegate, so the call in SetNextSafeField works with no subscribers.
	/// </summary>
	public SnakeHandler OnSnakeEnd = delegate {};

	/// <summary>
	/// boom is the first AudioSource on this object and preBoom the last, so with a single source
	/// both are the same one.
	/// </summary>
	private AudioSource[] aud;
	private AudioSource boom;
	private AudioSource tick;

    public AudioSource preBoom;

	private Transform SnakePathContainer;

	/// <summary>
	/// Chooses between random safe fields near the player and walking GameBoard children in index
	/// order.
	/// </summary>
	public bool RandomizeSafeFields;
    /// <summary>
    /// SetNextSafeField draws fields only while _currentSafeFieldCounter is below this; after that
    /// it calls OnSnakeEnd.
    /// </summary>
    public int NumberOfSafeFields;
    public bool EndAfterLastSafefiels;
    /// <summary>
    /// Once this many safe fields have been drawn, a release not flagged through
    /// SnakeReleasedFromSafefield ends the level with the player fainting.
    /// </summary>
    public int MinimumSafeFieldsForWin = 5;

	private MegaWorldPathDeform _snake;
	private MegaModifyObject	_snakeTrack;
	private MegaShape 			_currentSnakePathShape;
    private MegaShape           cutSceneShape;
	
	private GameObject 	_fieldLocker;
	private Transform 	_playerPoint;
	private Transform 	_player;
	private Transform 	_snakeAttackParticles;
	private Transform 	_fieldFoundForDestroy;
	private Transform 	_currentSafeField;
	private Transform   _matteControler;
	private MatteControler _mc;

	/// <summary>
	/// Path numbers are 1-based and index _attackPercentagePoints as number minus one, so entries 0
	/// to 3 belong to paths 1 to 4.
	/// </summary>
	private int _currentSnakePathNumber = 1;
	private int _nextSnakePathNumber = 2;
	private int childCountAdjust;
	/// <summary>
	/// Search radius for random safe fields; it grows by one after each 11th consecutive miss
	/// outside it and keeps its grown value for later draws.
	/// </summary>
	private int _startSearchPlatformsMaxDistance = 20;
	private bool _snakeIsReleased = false;
	private bool _automaticReleaseOnSecondPath = false;
	private bool _actionsAfterSnakeAttackDeploied = false;
	private bool _playerIsNearSafeField = false;
	private bool _taminoIsInSnakesMouth = false;
	private bool _levelHasEnded = false;
	private bool _findNewSafeFieldDistance = false;
	private bool _hasExitDoor = true;
	private bool _hasReachedMinimumSafeFields = false;
    private bool _snakeIsReleasedFromSafefield = false;
	private float speedAdjust;

	/// <summary>
	/// Percent along each path at which the snake counts as reaching its target, for example 34 on
	/// path 2.
	/// </summary>
	private float[]	_attackPercentagePoints= {28, 34, 37, 21};
	/// <summary>
	/// Counted from GameBoard platforms in OnEnable and lowered on each bite; at 1 the level ends.
	/// In sequential mode it is also the wrap bound.
	/// </summary>
	private int _totalSafeFieldCounter = 0;
	private int _currentSafeFieldCounter = 0;
	private int _lastRandomFoundSafeField = 0;
	private float _fadeOutTime = 1f;

	private string _mattePlayedKey;

	[SerializeField] private MarkerScript _marker;
    [SerializeField] private RandomAudioScript _snakeAudio;

	private GameControler gc;

	#region MonoBehaviour Callbacks
	void Awake() {
		gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();
		aud = GetComponents<AudioSource>();
		boom = aud[0];
		preBoom = aud[aud.Length-1];
		if (_marker == null) {
			Debug.LogError("brakuje markera podpietego pod referencje");
		}
		// Without a LevelComplete instance, Update skips the exit door check.
		if (LevelComplete.Instance == null) {
			_hasExitDoor = false;
		}
	}

	void OnEnable() {
		_player = GameObject.FindGameObjectWithTag("Player").transform;
		SnakePathContainer = GameObject.FindGameObjectWithTag("Container").GetComponent<Transform>();

		// Hands this object to every platform's SnakeAttackOnCube and counts the platforms.
		foreach (Transform child in GameObject.FindGameObjectWithTag("GameBoard").transform) {
			if (child.tag == "Platform") {
				child.gameObject.GetComponent<SnakeAttackOnCube>().SetEnv(gameObject);
				_totalSafeFieldCounter++;
			}
		}

		_matteControler = GameObject.FindGameObjectWithTag("Canvas1").transform.FindChild("MatteControler");
		_mc = _matteControler.GetComponent<MatteControler>();
	}

	void Start () {
		if (!RandomizeSafeFields) {
			// Takes the GameBoard child at index 0 whatever its tag, then moves the counter to 1.
			_currentSafeField = GameObject.FindGameObjectWithTag("GameBoard").transform.GetChild(_currentSafeFieldCounter).transform;
            _currentSafeField.GetComponent<SnakeAttackOnCube>().SafeField = true;
			_currentSafeFieldCounter++;
		}
		if (RandomizeSafeFields) {

			bool safeFieldFound = false;
			GameObject[] _platforms = GameObject.FindGameObjectsWithTag("Platform");
			int _missesOutsideRadius= 0;
			// Draws random platforms until one is not the start field and lies within the search
			// radius of the player, widening the radius as it misses.
			while(safeFieldFound != true) {
				_lastRandomFoundSafeField = Random.Range(0, _platforms.Length);
				if (_platforms[_lastRandomFoundSafeField].transform.GetInstanceID() != (startField).transform.GetInstanceID()) {
					if (Vector3.Distance(_platforms[_lastRandomFoundSafeField].transform.position, _player.transform.position) <= _startSearchPlatformsMaxDistance) {
						safeFieldFound = true;
					} else if (_missesOutsideRadius >= 10) {
						_startSearchPlatformsMaxDistance++;
						_missesOutsideRadius = 0;
					} else {
						_missesOutsideRadius++;
					}
				}
			}
			_currentSafeField = _platforms[_lastRandomFoundSafeField].transform;
            _currentSafeField.GetComponent<SnakeAttackOnCube>().SafeField = true;
			_currentSafeFieldCounter++;
		}

		// The locker is parented to the board; SetFieldForAttack moves it under the target field
		// each frame.
		_fieldLocker = Instantiate(Resources.Load("Prefabs/FieldLocker"), Vector3.zero, Quaternion.identity) as GameObject;
		_fieldLocker.transform.parent = GameObject.FindGameObjectWithTag("GameBoard").transform;

		_currentSnakePathShape = SnakePathContainer.FindChild("SnakePath" + _currentSnakePathNumber).GetComponent<MegaShape>();
		// The cutscene shape is optional and stays null when "Ellipse Shape" is absent.
		Transform _cutSceneSnakePath = SnakePathContainer.FindChild("Ellipse Shape");
		if(_cutSceneSnakePath != null)  {
			cutSceneShape = _cutSceneSnakePath.GetComponent<MegaShape>();
		}
        _snake = transform.FindChild("snake1_1").GetComponent<MegaWorldPathDeform>();
		_snakeTrack = transform.FindChild("snake1_1").GetComponent<MegaModifyObject>();

		// gizmoScale alternates between 0.1 while parked and 8 during an attack or cutscene.
		_snake.gizmoScale = new Vector3(0.1f, 0.1f, 0.1f);
		_mattePlayedKey = "MattePlayedFor_Snake_MatteControler";

		_marker.AttachTo(_currentSafeField);
		// The cutscene runs only when the PlayerPrefs key is unset and the MatteControler plays on
		// start. The key is written at once, so later loads park the snake on path 1 at percent 0.
		if (!PlayerPrefs.HasKey(_mattePlayedKey) && _matteControler.GetComponent<MatteControler>().playOnStart) {
			_marker.Hide();
			_snake.path = cutSceneShape;
			_snake.percent = 52;
			_snake.speed = 3;
			_snake.rotate = -90;
			_snake.animate = true;
			PlayerPrefs.SetInt(_mattePlayedKey, 1);
		} else {
			_marker.Show();
			_snake.path = _currentSnakePathShape;
			_snake.percent = 0;
			_snake.speed = 15;
			_snake.animate = false;
		}
	
		_playerPoint = SnakePathContainer.FindChild("PlayerLocalPoint").transform;
		_snakeAttackParticles = SnakePathContainer.FindChild("DestroyerParticles").transform;
	}

	void Update() {
		// goni gracza
		if (!SnakeReachedPlayer && !_levelHasEnded) {
			if (_snakeIsReleased) {
				_fieldFoundForDestroy.GetComponent<swipeBox>().unMovable = true;
			}
			// The player's world position is turned into the container's local space, the same
			// space SetFieldForAttack measures distances in.
			_playerPoint.localPosition = SnakePathContainer.InverseTransformPoint(_player.transform.position);
			SetFieldForAttack ();
			SetAttackPoint ();
		}

		// After the bite the target is still tracked, but SetAttackPoint no longer runs, so the
		// path shape stays where the attack landed.
		if (SnakeReachedPlayer && !_taminoIsInSnakesMouth && !_levelHasEnded) {
			_playerPoint.localPosition = SnakePathContainer.InverseTransformPoint(_player.transform.position);
			SetFieldForAttack ();
		}

		if (_snake.percent >= 98f) {
			SetNextAttackPoint();
		}

		if (!_levelHasEnded) {
			if (_snakeIsReleased) {
				LerpSnakeSpeed();
			}

			// Once the snake is 75 percent along with the player in its mouth, the level ends; the
			// else branch then hides the mesh from 95 percent.
			if (_snake.percent >= 75f && _taminoIsInSnakesMouth) {
				_levelHasEnded = true;
			}

            // If the attack timer has already started, the cutscene is cut short. Below 65 percent
            // it switches at once; otherwise it runs at speed 6 until 80. Either way the early
            // return skips the rest of Update for that frame.
            if (_snake.path == cutSceneShape)
            {
                if (SnakeAttackTimer.Instance.timerIsStartedAfterCutscene)
                {
                    if (_snake.percent < 65)
                    {
                        _snake.animate = false;
                        ChangeSnakePathAfterCutScene();
                        return;
                    }
                    _snake.speed = 6;

                    if (_snake.percent > 80)
                    {
                        ChangeSnakePathAfterCutScene();
                    }
                    return;
                }

                if (_snake.percent >= 60 && _snake.percent < 62)
                {
                    _snake.gizmoScale = new Vector3(8, 8, 8);
                }
                else if (_snake.percent >= 80)
                {
                    ChangeSnakePathAfterCutScene();
                    Debug.Log("change");
                }
            }

			// At 99 percent the check above has already run SetNextAttackPoint in the same frame,
			// and then the snake moves on to the next path.
			if (_snake.percent >= 99f && !_taminoIsInSnakesMouth) {
				ChangeSnakePath();
			}
		} else {
			if (_snake.percent >= 95f) {
				transform.FindChild("snake1_1").GetComponent<MeshRenderer>().enabled = false;
			}
		}

		if (_hasExitDoor) {
			// While the exit is usable, this runs every frame: the level is ended and the speed
			// keeps ramping.
			if (LevelComplete.Instance.ExitDoorClicked && FinishCollider.CanLeaveLevel) {
				Destroy(_fieldLocker);
				_levelHasEnded = true;
				LerpSnakeSpeed();
			}
		}

		if (_taminoIsInSnakesMouth) {
			FollowSnakePath();
		}
	}
	#endregion
	
	#region Getter/Setter
	public bool ReleaseSnake {
		get { return _snakeIsReleased; }
		set { 
			// The mesh is shown on every assignment, including the one ChangeSnakePath makes.
			transform.FindChild("snake1_1").GetComponent<MeshRenderer>().enabled = true;

			// A release while the snake is already out is kept as an automatic release for the
			// next path.
			if (_snakeIsReleased) {
				_automaticReleaseOnSecondPath = true;
			}
			// Failure branch. The player has enough safe fields, but this release did not come
			// from a safe field, so the countdown stops, the player faints and the locker is
			// removed.
			if (!_snakeIsReleasedFromSafefield && _hasReachedMinimumSafeFields) {
                _levelHasEnded = true;
                GetComponent<SnakeAttackTimer>().StopCountDown();
                _snakeIsReleased = value;
                StartCoroutine(PlayerIsFainting());
                _snakeAudio.PlayFailByNumber(0, true);

				Destroy(_fieldLocker);

            } else {
                _snakeTrack.Enabled = true;
                _snake.gizmoScale = new Vector3(8, 8, 8);

                // The next path number wraps to 1 when no higher-numbered path exists; with
                // SnakePath1 to SnakePath4, path 4 is followed by 1.
                if (SnakePathContainer.FindChild("SnakePath" + (_currentSnakePathNumber + 1)) == null)
                {
                    _nextSnakePathNumber = 1;
                }
                else
                {
                    _nextSnakePathNumber = _currentSnakePathNumber + 1;
                }
                _snakeIsReleased = value;
                _snake.animate = true;
                GetComponent<SnakeAttackTimer>().StopCountDown();
                _marker.Hide();
                if (!PublicStatics.isPaused)
                {
                    StartCoroutine(PlayPreBoom());
                }
			}
		}
	}

	private IEnumerator PlayPreBoom() {
		// Waits until the snake is within the first 5 percent of its path. A snake parked at
		// percent 1 passes at once, and the haptic follows a quarter second after the sound.
		while (_snake.percent > 5 ) {
			yield return null;
		}
		preBoom.Play();
		yield return new WaitForSeconds(0.25f);		
		HapticsManager.Instance.Play(35);
	}

    public void StopSnakeSound()
    {
        StartCoroutine(StopPlaying());
    }

    IEnumerator StopPlaying()
    {
        float _startTime = 0f;

        // Lowers preBoom volume from 0.2 to 0 over _fadeOutTime using frame time, so after 0.5 s
        // of a 1 s fade the volume is 0.1, then stops the source.
        while (_startTime < _fadeOutTime)
        {
            _startTime += Time.deltaTime;
            preBoom.volume = Mathf.Lerp(0.2f, 0f, Mathf.Clamp(_startTime / _fadeOutTime, 0, 1));
            yield return null;
        }
        preBoom.Stop();
    }

	/// <summary>
	/// Reading this has side effects. The first read at or past the attack percent runs the bite,
	/// puts the player in the mouth if they stand on the target and plays audio. Later reads return
	/// true from the flag until ChangeSnakePath clears it.
	/// </summary>
	public bool SnakeReachedPlayer {
		get {
			if (_snake.path == cutSceneShape) {
				return false;
			} else if (_actionsAfterSnakeAttackDeploied) {
				return true;
			} else {
				if (_snakeIsReleased && _snake.percent >= _attackPercentagePoints[_currentSnakePathNumber-1]) {
					ActionAfterSnakeAttacks();
					// The player is caught only when standing on the bitten field and the level
					// has not already succeeded; otherwise the run sound plays while no matte is
					// shown and the level is still going.
					if (!_taminoIsInSnakesMouth && _fieldFoundForDestroy.GetComponent<SnakeAttackOnCube>().IsPlayerOnThisField) {
						_fieldLocker.gameObject.SetActive(false);
						if (!gc.HasLevelSuccess) {
							SetTaminoInSnakesMouth();
							_snakeAudio.PlayFail (false);
						}

					} else if (!_mc.EnableMatte && !gc.HasLevelEnded && !gc.HasLevelSuccess) {
						_snakeAudio.PlayRun (false);
					}
					return true;
				}
				return false;
			}
		}
	}

	public bool HasTaminoEndHisLife {
		get { return _taminoIsInSnakesMouth; }
	}

    public bool SnakeReleasedFromSafefield
    {
        get { return _snakeIsReleasedFromSafefield; }
        set { _snakeIsReleasedFromSafefield = value; }
    }

    public bool ISnakeOnCutscenePath
    {
        get {
            if (_snake.path != cutSceneShape)
                return false;
            else
                return true;
        }
    }
	#endregion
	
	private void SetTaminoInSnakesMouth() {
		if (GameCenterManagerScript.Instance) {
			GameCenterManagerScript.Instance.Achieved(18);
		}
		// The player follows the current path from a start distance set per path, at the snake's
		// speed times speedAdjust. For example, on path 2 at snake speed 20, the player starts at
		// 63 and moves at 25. The default case keeps the previous speedAdjust.
		_player.GetComponent <PathFollow> ().target = _currentSnakePathShape;
		switch (_currentSnakePathNumber) {
		case 1: 
			_player.GetComponent <PathFollow> ().distance = 50.6f;
			speedAdjust = 1.1f;
			break;
		case 2:
			_player.GetComponent <PathFollow> ().distance = 63;
			speedAdjust = 1.25f;
			break;
		case 3:
			_player.GetComponent <PathFollow> ().distance = 57;
			speedAdjust = 1;
			break;
		case 4:
			_player.GetComponent <PathFollow> ().distance = 40;
			speedAdjust = 1;
			break;
		default:
			_player.GetComponent <PathFollow> ().distance = 60;
			break;
		}
		_player.GetComponent <PathFollow>().speed = _snake.speed*speedAdjust;
		_player.GetComponent<PathFollow> ().rot = true;
		_player.GetComponent<PathFollow> ().animate = true;
		_taminoIsInSnakesMouth = true;
		_player.GetComponent <PlayerControllerScript>().Attacked();
		gc.LevelFailed(1);
	}
		
	private void FollowSnakePath() {
		// Keeps the player's speed tied to the snake's and stops the player once the snake passes
		// 80 percent.
		_player.GetComponent<PathFollow> ().speed = _snake.speed*speedAdjust;
		if (_snake.percent > 80f) {
			_player.GetComponent<PathFollow> ().speed = 0;
		}
	}

	private void SetNextAttackPoint() {
		MegaShape nextSnakePath = SnakePathContainer.FindChild("SnakePath" + _nextSnakePathNumber).GetComponent<MegaShape>();
		Vector3 attackPoint;
		// Aims at the destroy target while the player stands near a safe field, and at the player
		// otherwise; the looked-up next path is not used.
		if (_playerIsNearSafeField) {
			attackPoint = _fieldFoundForDestroy.localPosition;
		} else {
			attackPoint = _playerPoint.localPosition;
		}
		_currentSnakePathShape.transform.position = attackPoint;
	}

	private void SetAttackPoint() {
		Vector3 attackPoint;
		// Same choice as SetNextAttackPoint, made every frame while the snake is still chasing.
		if (_playerIsNearSafeField) {
			attackPoint = _fieldFoundForDestroy.localPosition;
		} else {
			attackPoint = _playerPoint.localPosition;
		}
		_currentSnakePathShape.transform.position = attackPoint;
	}

	private void SetFieldForAttack() {
		// Only platforms within 1.9 units of the player can become the target, and the nearest one
		// wins: with fields at 0.6 and 1.4 the one at 0.6 is chosen.
		float minDist = 10;
		Transform previousTarget = _fieldFoundForDestroy;
		Transform gameBoard = GameObject.FindWithTag("GameBoard").transform;

		foreach (Transform child in gameBoard) {
            
			if (child.tag == "Platform" && child.gameObject.activeSelf) {
				// A safe field within 1.9 keeps the previous target and stops the scan. This check
				// is skipped for one scan after a bite because _findNewSafeFieldDistance is set,
				// so the bitten field is replaced.
				if ( !_findNewSafeFieldDistance && child.GetComponent<SnakeAttackOnCube>().SafeField && Vector3.Distance(SnakePathContainer.InverseTransformPoint(child.position), _playerPoint.localPosition) < 1.9f) {
					_fieldFoundForDestroy = previousTarget;
					_playerIsNearSafeField = true;
					break;
				} else if (Vector3.Distance(SnakePathContainer.InverseTransformPoint(child.position), _playerPoint.localPosition) > 1.9f) {
					_playerIsNearSafeField = false;
				} else if (Vector3.Distance(SnakePathContainer.InverseTransformPoint(child.position), _playerPoint.localPosition) < minDist) {
					minDist = Vector3.Distance(SnakePathContainer.InverseTransformPoint(child.position), _playerPoint.localPosition);
					_fieldFoundForDestroy = child;
				}
			}
		}
		_findNewSafeFieldDistance = false;
		// The locker sits 0.23 units below the chosen field.
		_fieldLocker.transform.position = _fieldFoundForDestroy.transform.position - Vector3.up*0.23f;
		_fieldLocker.SetActive(true);
	}

	private void LerpSnakeSpeed() {
		// The speed is changed per frame, not per second, so it is frozen while time is stopped.
		if (Time.timeScale == 0) {
			return;
		}
		// Before the attack percent, speed grows each frame by 2 times percent over the attack
		// point; on path 1 at percent 14 that adds 1. Path 4 keeps accelerating 8 points longer,
		// up to 29. After that, speed above 15 drops by percent over the attack point, for example
		// 2 per frame at 56 on path 1.
		if (_snake.percent <= _attackPercentagePoints[_currentSnakePathNumber-1] && _currentSnakePathNumber < 4) {
			_snake.speed = _snake.speed + 2*(_snake.percent/_attackPercentagePoints[_currentSnakePathNumber-1]);
		} else if (_snake.percent <= _attackPercentagePoints[_currentSnakePathNumber-1] + 8 && _currentSnakePathNumber == 4) {
			_snake.speed = _snake.speed + 2*(_snake.percent/_attackPercentagePoints[_currentSnakePathNumber-1]);
		} else if (_snake.speed > 15) {
			_snake.speed = _snake.speed - _snake.percent/_attackPercentagePoints[_currentSnakePathNumber-1];
		}
	}

	private void playBoomSound() {
		if (!PublicStatics.isPaused) {
			boom.Play();
			HapticsManager.Instance.Play((int)HapticTypes.CubeDestroy);
		}
	}

	private void ActionAfterSnakeAttacks() {
		// Runs once per path; ChangeSnakePath clears the flag.
		if (!_actionsAfterSnakeAttackDeploied) {
			_snakeAttackParticles.position = _fieldFoundForDestroy.transform.position;

			_totalSafeFieldCounter--;
			// kiedy zabie nastepny przedostatni to game over, koniec
			if (_totalSafeFieldCounter == 1) {

				_levelHasEnded = true;
				GetComponent<SnakeAttackTimer>().StopCountDown();
			
				StartCoroutine(PlayerIsFainting());
				Destroy(_fieldLocker);
				_actionsAfterSnakeAttackDeploied = true;

				return;
			}

			// generujemy wektor sily ktorym bedziemy odpychac bloczki od snake'a
			GameObject tmp = new GameObject();
			tmp.name = "tmp";
			tmp.AddComponent<BoxCollider>();
			tmp.AddComponent<Rigidbody>();
			tmp.GetComponent<Rigidbody>().useGravity = false;
			tmp.GetComponent<Rigidbody>().isKinematic = true;
			tmp.transform.position = _fieldFoundForDestroy.transform.position;

			Destroy(tmp, 0.1f);

			// usuwamy zjedzone pole i odpychamy okoliczne bloczki
			_fieldFoundForDestroy.SendMessage("SnakeHasReachedMeAndDestroy", SendMessageOptions.DontRequireReceiver);
			StartCoroutine(DrawNextSafeField());
			GenerateAttackParticles();
			_actionsAfterSnakeAttackDeploied = true;

			if (!_fieldFoundForDestroy.GetComponent<SnakeAttackOnCube>().IsPlayerOnThisField) {
				Camera.main.GetComponent<ShakeCamera>().SmallShake();
			}

			playBoomSound();
			// Makes the next SetFieldForAttack ignore the safe-field shortcut.
			_findNewSafeFieldDistance = true;
			_playerIsNearSafeField = false;
		}
	}

	private void GenerateAttackParticles () {
		_snakeAttackParticles.GetComponent<ParticleSystem>().enableEmission = true;
		// Emission stays enabled until ChangeSnakePath turns it off.
		_snakeAttackParticles.GetComponent<ParticleSystem>().Emit(100);
	}

	IEnumerator ShowTheMarker()
	{
		yield return new WaitForSeconds(7);
		_marker.Show();
	}

	private void ChangeSnakePathAfterCutScene() 
	{
		// The snake is parked at percent 1 on the current path, and the marker reappears 7 s
		// later.
		StartCoroutine(ShowTheMarker());
		//ustawiamy ścieżkę gdzie ma się pojawic
		childCountAdjust = 1;
		_snake.speed = 15;
		_snake.path = _currentSnakePathShape;
		_snake.gizmoScale = new Vector3(0.1f, 0.1f, 0.1f);
		_snake.percent = 1;
		_snake.animate = false;
		_snakeTrack.Enabled = false;
	}

	private void ChangeSnakePath() {
		transform.FindChild("snake1_1").GetComponent<MeshRenderer>().enabled = false;
		//ustawiamy ścieżkę gdzie ma się pojawic
		int pathNumber;
		// Advances the path number, wrapping to 1 after the last existing path.
		if (SnakePathContainer.FindChild("SnakePath" + (_currentSnakePathNumber + 1)) == null) {
			pathNumber = _currentSnakePathNumber = 1;
		} else {
			pathNumber = ++_currentSnakePathNumber;
		}

		_currentSnakePathShape = SnakePathContainer.FindChild("SnakePath" + pathNumber).GetComponent<MegaShape>();
		_snake.path = _currentSnakePathShape;
		_snake.gizmoScale = new Vector3(0.1f, 0.1f, 0.1f);
		_snake.percent = 1;
		_snake.animate = false;
		_snakeTrack.Enabled = false;

		// An automatic release calls the setter while _snakeIsReleased is still true, which sets
		// _automaticReleaseOnSecondPath again. The reset at the end must stay after this call, and
		// the countdown is reset only when no automatic release happens.
		if (_automaticReleaseOnSecondPath) {
			ReleaseSnake = true;
		} else {
			_snakeIsReleased = false;
		}

		_snakeAttackParticles.GetComponent<ParticleSystem>().enableEmission = false;
		_actionsAfterSnakeAttackDeploied = false;

		if (!_automaticReleaseOnSecondPath) {
			GetComponent<SnakeAttackTimer>().ResetCountDown();
		}
		_automaticReleaseOnSecondPath = false;
	}

	private void SetNextSafeField() {
		// Achievement 19 is granted on the first redraw, when only the starting safe field has
		// been counted.
		if (GameCenterManagerScript.Instance && _currentSafeFieldCounter == 1) {
			GameCenterManagerScript.Instance.Achieved(19);
		}
		_currentSafeField.GetComponent<SnakeAttackOnCube>().SafeField = false;
		if (_currentSafeFieldCounter >= MinimumSafeFieldsForWin) {
			_hasReachedMinimumSafeFields = true;
		}
		if (_currentSafeFieldCounter < NumberOfSafeFields) {
			bool safeFieldFound = false;
			if (RandomizeSafeFields) {
				Transform _lastField = _currentSafeField;
				GameObject[] _platforms = GameObject.FindGameObjectsWithTag("Platform");
				int _missesOutsideRadius= 0;
				while(safeFieldFound != true) {
					//sprawdzam ile jeszcze tych pol zostalo - gdy nie zostalo wymuszam endGame
					if (_platforms.Length == 1) {
						_levelHasEnded = true;
						GetComponent<SnakeAttackTimer>().StopCountDown();
						_snakeIsReleased = false;
						StartCoroutine(PlayerIsFainting());
						Destroy(_fieldLocker);
						return;
					} else if (_platforms.Length == 2) {
						if (_platforms[0].GetComponent<SnakeAttackOnCube>().IsPlayerOnThisField) {
							_lastRandomFoundSafeField = 1;
						} else {
							_lastRandomFoundSafeField = 0;
						}
						safeFieldFound = true;
						if (Vector3.Distance(_player.transform.position,_platforms[_lastRandomFoundSafeField].transform.position) > 2.5f) {
							_levelHasEnded = true;
							GetComponent<SnakeAttackTimer>().StopCountDown();
							_snakeIsReleased = false;
							StartCoroutine(PlayerIsFainting());
							Destroy(_fieldLocker);
							return;
						}
					} else {
						_lastRandomFoundSafeField = Random.Range(0, _platforms.Length);
						// Never repeats the last safe field nor picks the player's field; the
						// radius grows as at level start.
						if (_lastField != _platforms[_lastRandomFoundSafeField].transform && 
						    !_platforms[_lastRandomFoundSafeField].GetComponent<SnakeAttackOnCube>().IsPlayerOnThisField) {
							if (Vector3.Distance(_platforms[_lastRandomFoundSafeField].transform.position, _player.transform.position) <= _startSearchPlatformsMaxDistance) {
								safeFieldFound = true;
							} else if (_missesOutsideRadius >= 10) {
								_startSearchPlatformsMaxDistance++;
								_missesOutsideRadius = 0;
							} else {
								_missesOutsideRadius++;
							}
						}
					}
				}
				_currentSafeField = _platforms[_lastRandomFoundSafeField].transform;
				_currentSafeField.GetComponent<SnakeAttackOnCube>().SafeField = true;
                // The final field of a run longer than 8 fields is marked as the last one.
                if(_currentSafeFieldCounter == NumberOfSafeFields - 1 && NumberOfSafeFields > 8)
                    _currentSafeField.GetComponent<SnakeAttackOnCube>().isLastField = true;

				_currentSafeFieldCounter++;
			} else {
				// Walks GameBoard children from the counter, wrapping to 0 at
				// _totalSafeFieldCounter, and takes the first active child the player is not on.
				// For example, from counter 3 with child 3 inactive, child 4 becomes safe and the
				// counter becomes 5.
				if(_currentSafeFieldCounter >= _totalSafeFieldCounter) _currentSafeFieldCounter = 0;
                GameObject whichOne = null;
				while(safeFieldFound != true) {
					whichOne = GameObject.FindGameObjectWithTag("GameBoard").transform.GetChild(_currentSafeFieldCounter).gameObject;
					if( whichOne.activeSelf == true && whichOne.GetComponent<SnakeAttackOnCube>().IsPlayerOnThisField == false) {
						safeFieldFound = true;
					} else if(_currentSafeFieldCounter >= _totalSafeFieldCounter) {
						_currentSafeFieldCounter = 0;	
					} else {
						_currentSafeFieldCounter++;
					}
				}
				_currentSafeField = whichOne.transform;
				_currentSafeField.GetComponent<SnakeAttackOnCube>().SafeField = true;
				_currentSafeFieldCounter++;
			}
            // Each new safe field clears the flag, so the next release counts as not from a safe
            // field unless it is set again.
            SnakeReleasedFromSafefield = false;
        } else {
            // wywolujemy koniec gry lub cosik
            OnSnakeEnd();
            Destroy(_fieldLocker);
            _levelHasEnded = true;
		}
	}

	IEnumerator DrawNextSafeField() {
		// Waits one frame, and draws nothing if the level has ended by then.
		yield return null;
		if(!GameControler.Instance.HasLevelEnded) {
			SetNextSafeField ();
		}
	}

	void FaintPlayerNow() {
		_player.GetComponent<PlayerControllerScript> ().Die (false);
	}

	IEnumerator PlayerIsFainting() {
		// The player dies at once, and 1.7 s later the MattePoint on this object is marked found
		// and enabled.
		_player.GetComponent<PlayerControllerScript>().Die(false);
		yield return new WaitForSeconds(1.7f);
		GetComponent<MattePoint>()._hasFoundSearchdObject = true;
		GetComponent<MattePoint>().EnablePoint();
	}
}

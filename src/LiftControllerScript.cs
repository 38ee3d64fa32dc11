/*
 * Moves a lift platform between its ground point and a computed upper height when activation
 * buttons fire, carrying one player with it. Activate and Deactivate count presses so only the
 * first press and the last release act; each stops any running move, then either waits for the
 * pressing player to reach the platform or starts LerpCoroutine at once. LerpCoroutine slides the
 * transform, rebuilds the lifter through LiftBuilderScript every frame, locks and parents the
 * rider, and reconfigures the Apex dynamic obstacle on arrival. The upper height is the lowest
 * free height found by raycasting up through the game board at the platform's centre and four
 * corners.
 */
using UnityEngine;
using System.Collections;
using System;

public class LiftControllerScript : AActivateBlockScript
{
    public Apex.WorldGeometry.DynamicObstacle obstacle;
    [SerializeField, Tooltip("Kontener na klocki w ktorym znajduje sie drabina")]
    private GameBoardScript _gameBoard;
	[SerializeField]
	private swipeBox _swipeBox;
    [SerializeField, Tooltip("Kierunek w ktorym ma kierowac sie winda gdy zostanie aktywowana")]
    private bool _goDownOnActive = true;
    [SerializeField, Tooltip("Warstwa uzywana do raycastowania")]
    private LayerMask _layerToRaycast;
    [SerializeField]
    private LiftBuilderScript _builder;
    [SerializeField]
    private float _offsetTime = 1;


    /// <summary>
    /// Set by the first player rigidbody entering the trigger and cleared when that same player
    /// leaves; IsPlayerOn reads it.
    /// </summary>
    private PlayerControllerScript _currentPlayer;

    /// <summary>
    /// Kept so a new activation can stop a move or wait already running.
    /// </summary>
    private IEnumerator _lerpCoroutine;
    private IEnumerator _waitCoroutine;

    private bool _isMoving;

    private SFXController _sfx;

    /// <summary>
    /// Number of buttons currently held; only the 0 to 1 and 1 to 0 transitions move the lift.
    /// </summary>
    private int _activationCounter = 0;

    [SerializeField, Tooltip("jezeli jest pozioma to co by dojechalo tam gdzie ma dojechać ")]
    private bool _isHorizontal;
    [SerializeField, Tooltip("jeżeli nie powinna się budować do końca to ile klocków do konca ma być stop")]
    private int _buildOffset;
    [SerializeField]
    public AddDynamicObstacle upperFloor;

    public void Start()
    {


        _sfx = SFXController.Instance;
        // The lifter starts sized for the current distance to ground, rounded up to a whole box by
        // PrepareRoundedDist.
        _builder.BuildLift(PrepareRoundedDist(Vector3.Distance(transform.position, _builder.Ground.position)));
        _builder.BuildColliders(PrepareRoundedDist(Vector3.Distance(transform.position, _builder.Ground.position)));
    }

    public bool IsPlayerOn
    {
        get { return _currentPlayer != null; }
    }

    /// <summary>
    /// Sets usingLift until LerpCoroutine arrives; _goDownOnActive true sends the platform to
    /// ground, false to the corner-checked height.
    /// </summary>
    public override void Activate(ActivationButtonScript button)
    {
        _activationCounter++;
        if (_activationCounter == 1)
        {
            PublicStatics.usingLift = true;
            // With no rider the obstacle is enabled and toggled off and on with an empty
            // exceptions mask before moving.
            if (_currentPlayer == null)
            {
                obstacle.enabled = true;
                obstacle.Toggle(false);
                obstacle.Toggle(true);
                obstacle.exceptionsMask = 0;
                obstacle.ActivateUpdates(null, false);
            }
            if (_lerpCoroutine != null)
            {
                StopCoroutine(_lerpCoroutine);
            }
            if (_waitCoroutine != null)
            {
                StopCoroutine(_waitCoroutine);
            }
            // When the rider pressed this button, the lift waits for them to reach its centre
            // instead of leaving at once.
            if (button.Player != null && button.Player == _currentPlayer)
            {
                _waitCoroutine = WaitForPlayerOnActivate();
                StartCoroutine(_waitCoroutine);
            }
            else
            {
                if (_goDownOnActive)
                {
                    _lerpCoroutine = LerpCoroutine(_builder.Ground.position);
                }
                else
                {
                    float height = CheckHeightOnCornsers();
                    _lerpCoroutine = LerpCoroutine(_builder.Ground.position + transform.up * height);
                }
                StartCoroutine(_lerpCoroutine);
            }
        }
    }

    /// <summary>
    /// Mirror of Activate for the last release, with the two destinations swapped.
    /// </summary>
    public override void Deactivate(ActivationButtonScript button)
    {
        _activationCounter--;
        if (_activationCounter == 0)
        {
            PublicStatics.usingLift = true;
            if (_currentPlayer == null)
            {
                
                obstacle.enabled = true;
                obstacle.Toggle(false);
                obstacle.Toggle(true);
                obstacle.exceptionsMask = 0;
                obstacle.ActivateUpdates(null, false);
            }

            if (_lerpCoroutine != null)
            {
                StopCoroutine(_lerpCoroutine);
            }
            if (_waitCoroutine != null)
            {
                StopCoroutine(_waitCoroutine);
            }
            if (button.Player != null && button.Player == _currentPlayer)
            {
                _waitCoroutine = WaitForPlayerOnDeactivate();
                StartCoroutine(_waitCoroutine);
            }
            else
            {
                if (!_goDownOnActive)
                {
                    _lerpCoroutine = LerpCoroutine(_builder.Ground.position);
                }
                else
                {
                    float height = CheckHeightOnCornsers();
                    _lerpCoroutine = LerpCoroutine(_builder.Ground.position + transform.up * height);
                }
                StartCoroutine(_lerpCoroutine);
            }
        }
    }

    /// <summary>
    /// Takes the minimum over the centre and four points 0.9 units out on x and z, so no part of
    /// the platform rises into a block.
    /// </summary>
    private float CheckHeightOnCornsers()
    {
        float offset = 0.9f;
        return Math.Min(
            GetAvailableHeight(new Vector3(offset, 0, offset)),
            Math.Min(GetAvailableHeight(new Vector3(offset, 0, -offset)),
            Math.Min(GetAvailableHeight(new Vector3(-offset, 0, offset)),
            Math.Min(GetAvailableHeight(Vector3.zero), GetAvailableHeight(new Vector3(-offset, 0, -offset)))
            )));
    }

    /// <summary>
    /// Only a rigidbody with PlayerControllerScript counts; others give a null controller, which
    /// leaves the lift empty. Later arrivals are ignored while someone rides.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.attachedRigidbody != null)
        {
            PlayerControllerScript controller = other.attachedRigidbody.GetComponent<PlayerControllerScript>();
            if (!IsPlayerOn && controller != _currentPlayer)
            {
                _currentPlayer = controller;
            }
        }
    }

    /// <summary>
    /// Clearing the rider also toggles the obstacle off.
    /// </summary>
    public void OnTriggerExit(Collider other)
    {
        if (other.attachedRigidbody != null)
        {
            PlayerControllerScript controller = other.attachedRigidbody.GetComponent<PlayerControllerScript>();
            if (IsPlayerOn && controller == _currentPlayer)
            {
                _currentPlayer = null;
                obstacle.Toggle(false);
            }
        }
    }

    IEnumerator LerpCoroutine(Vector3 destination)
    {
        _sfx.Play("lift");
        _sfx.Play("lift_down");
        HapticsManager.Instance.Play(38);
        _isMoving = true;
        _swipeBox.isLerping = true;
        float elapsed = 0;
        //jezeli jest pozioma to co by dojechalo tam gdzie ma dojechać 
        if (_isHorizontal && _currentPlayer != null)
        {
            Vector3 _moveVec = Vector3.Normalize(destination - transform.position);
            float _moveDist = Vector3.Distance(transform.position, destination);
            RaycastHit hit;
            if (Physics.Raycast(transform.position + Vector3.up * 2, _moveVec, out hit, _moveDist, _layerToRaycast))
            {
                destination -= _moveVec * ((int)_moveDist - (int)hit.distance + 1);
            }
        }


        // Parenting carries the rider with the platform while steering stays off until the move
        // ends.
        if (IsPlayerOn)
        {
            _currentPlayer.transform.parent = transform;
            _currentPlayer.DisableSteering();
            _currentPlayer._isLifting = true;
            obstacle.Toggle(false);
            obstacle.exceptionsMask = 0;
            obstacle.ActivateUpdates(null, false);
            if (_isHorizontal)
            {
                _currentPlayer._liftingHorizontal = true;
            }
            else
            {
                _currentPlayer._liftingHorizontal = false;
            }
        }
        // Colliders are switched for the final height before movement starts.
        _builder.BuildColliders(Vector3.Distance(destination, _builder.Ground.position));
        while (elapsed < _offsetTime)
        {
            yield return null;
			_swipeBox.SetRayPositions();
			elapsed = Mathf.Min(_offsetTime, elapsed + Time.deltaTime);
            // Each frame lerps from the current position by elapsed/_offsetTime, an eased approach
            // that lands exactly when the fraction reaches 1.
            transform.position = Vector3.Lerp(transform.position, destination, elapsed / _offsetTime);
            _builder.BuildLift(Vector3.Distance(transform.position, _builder.Ground.position));
            float dist = Vector3.Distance(transform.position, destination);
            // Arrival steps run on every remaining frame within 0.5 units, not just once.
            if (dist < 0.5f)
            {
                PublicStatics.usingLift = false;
                if(Application.loadedLevelName.Contains("17"))
                { SolveSystem.StartSolver();
                }
                // The obstacle stays enabled only when upperFloor reports UpBlocks.
                if(!upperFloor.UpBlocks) obstacle.enabled = false;
                if (IsPlayerOn)
                {
					// The rider's own attributes plus three enemy types are summed as flag values
					// and set as the obstacle's exceptions.
					int mask = (int)_currentPlayer.gameObject.GetComponent<Apex.Units.UnitComponent>().attributes + (int)ApexTypes.Enemy1 + (int)ApexTypes.Enemy2 + (int)ApexTypes.Enemy3;

                    obstacle.Toggle(false);
                    obstacle.Toggle(true);
                    obstacle.exceptionsMask = (Apex.Common.AttributeMask)mask;
                    obstacle.ActivateUpdates(null, false);
				}
            }
        }
        // Releases the rider once the full _offsetTime has passed.
        if (IsPlayerOn)
        {
            _currentPlayer._isLifting = false;
            _currentPlayer.transform.parent = null;
            _currentPlayer.EnableSteering();
        }
        _swipeBox.isLerping = false;
        _isMoving = false;
    }

    IEnumerator WaitForPlayerOnDeactivate()
    {
        PlayerControllerScript player = _currentPlayer;
        // Also stops waiting if the player leaves the lift or becomes inactive; player keeps the
        // reference after _currentPlayer is cleared.
        while (_currentPlayer != null && _currentPlayer.IsActive && Vector3.Distance(player.transform.position, transform.position) >= 1)
        {
            yield return null;
        }
        // player.Stop runs whichever way the wait ended, including when the rider stepped off.
        player.Stop();
        if (!_goDownOnActive)
        {
            _lerpCoroutine = LerpCoroutine(_builder.Ground.position);
        }
        else
        {
            float height = CheckHeightOnCornsers();
            _lerpCoroutine = LerpCoroutine(_builder.Ground.position + transform.up * height);
        }
        StartCoroutine(_lerpCoroutine);
    }

    /// <summary>
    /// Same wait as the deactivate case, with destinations chosen the other way round.
    /// </summary>
    IEnumerator WaitForPlayerOnActivate()
    {
        PlayerControllerScript player = _currentPlayer;
        while (_currentPlayer != null && _currentPlayer.IsActive && Vector3.Distance(player.transform.position, transform.position) >= 1)
        {
            yield return null;
        }
        player.Stop();
        if (_goDownOnActive)
        {
            _lerpCoroutine = LerpCoroutine(_builder.Ground.position);
        }
        else
        {
            float height = CheckHeightOnCornsers();
            _lerpCoroutine = LerpCoroutine(_builder.Ground.position + transform.up * height);
        }
        StartCoroutine(_lerpCoroutine);
    }

    /// <summary>
    /// Starts from the board's full extent less twice _buildOffset. Hits are sorted farthest first
    /// and each qualifying one overwrites height, so the nearest rigidbody without lift or player
    /// scripts wins. Example: boxSize 1, boardSize 6, a block whose transform is 3.4 above gives
    /// min(5, 3 - 1) = 2.
    /// </summary>
    private float GetAvailableHeight(Vector3 offset)
    {
        float height = _gameBoard.boxSize * _gameBoard.boardSize - _buildOffset * 2f;
        RaycastHit[] raycasts = Physics.RaycastAll(_builder.Ground.position + offset, transform.up, (_gameBoard.boxSize * _gameBoard.boardSize), _layerToRaycast);
        Array.Sort(raycasts, (RaycastHit r1, RaycastHit r2) => r2.distance.CompareTo(r1.distance));
        if (raycasts.Length > 0)
        {
            for(int i = 0; i < raycasts.Length; i++)
            {
                // Hits whose collider has no rigidbody are skipped.
                Rigidbody body = raycasts[i].collider.attachedRigidbody;
                if (body != null)
                {
                    if(body.GetComponent<LiftControllerScript>() == null && body.GetComponent<PlayerControllerScript>() == null)
                    {
                        height = Mathf.Min(_gameBoard.boxSize * (_gameBoard.boardSize - 1), PrepareRoundedDist(Vector3.Distance(_builder.Ground.position, raycasts[i].transform.position)) - _gameBoard.boxSize);
                    }
                }
            }

        }
        // A vertical lift with a rider loses one more box of height; in the example above, 2
        // becomes 1.
        if (IsPlayerOn && !_isHorizontal)
        {
            height -= _gameBoard.boxSize;
        }
        return height;
    }

    /// <summary>
    /// Rounds to the nearest whole number and adds one when the result is not a multiple of
    /// boxSize: with boxSize 2, 4.6 rounds to 5 and becomes 6.
    /// </summary>
    private float PrepareRoundedDist(float dist)
    {
        float value = Mathf.Abs(Mathf.Round(dist));
        if ((value % _gameBoard.boxSize) != 0)
        {
            value++;
        }

        return value;
    }
}

/*
 * Keeps a character's state (idle, walk, run, climb, attacked, faint, dance) and forwards each
 * change to PlayerAnimationScript. While steering is on, Update reads the unit's horizontal speed
 * each frame and picks Stop, Walk or Run from two thresholds, except during climb, faint or
 * attack. Climbing, dying and dancing are entered through calls from other code. Climbing and
 * dying turn the character colliders off, and ClimbEnded turns them back on. A unit that chases
 * re-sends Walk only after moving more than 0.1 from its last recorded position.
 */
using UnityEngine;
using System.Collections;
using Apex.Steering;
using Apex.Steering.Components;
using Apex.Steering.Behaviours;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(PlayerAnimationScript))]
public class PlayerControllerScript : MonoBehaviour
{
    public enum PlayerState
    {
        IDLE = 0,
        WALK,
        RUN,
        CLIMB,
        ATTACKED,
        FAINT,
        DANCE
    }

    public bool hasKey, visibleForPatrollers, didLeaveStage;

    [SerializeField]
    protected PlayerAnimationScript _animation;

    [SerializeField]
    private SteerableUnitComponent _steerable;

    [SerializeField]
    private SteerForPathComponent _pathable;

    [SerializeField]
    private Rigidbody _rigidbody;

    [SerializeField]
    private currentFieldPointer _currentFieldPointer;

    [SerializeField]
    private Collider _playerBlockBlock, _colliderCharacter;

    [SerializeField]
    private AlphaFadeScript[] _selectionVisuals;

    [SerializeField]
    private ClimbLadderData _ladderUpData, _ladderDownData;
    public ClimbLadderData LadderUpData { get { return _ladderUpData; } }
    public ClimbLadderData LadderDownData { get { return _ladderDownData; } }

    /// <summary>
    /// Update never leaves CLIMB, FAINT or ATTACKED by itself; only method calls move the state out
    /// of them.
    /// </summary>
    protected PlayerState _currentState;

    public int occupiedBlock;
    public bool _unmaskLadderField, _isLifting, _liftingHorizontal, _diedOnLadder;

    public bool IsClimbing { get { return _currentState == PlayerState.CLIMB; } }
    public bool IsMoving { get { return _currentState == PlayerState.WALK; } }
    public bool IsRunning { get { return _currentState == PlayerState.RUN; } }
    /// <summary>
    /// True for walk, run and climb. PlayerAnimationScript checks it to decide whether steps resume
    /// after climbing up.
    /// </summary>
    public bool IsActive { get { return IsRunning || IsMoving || IsClimbing; } }
    public bool IsAlive { get { return _currentState != PlayerState.FAINT; } }
    public bool IsDancing { get { return _currentState != PlayerState.DANCE; } }
    public bool CanSteer { get { return _steerable.enabled; } }

    /// <summary>
    /// Horizontal speed thresholds: below idleSpeed the unit stops, up to walkSpeed it walks, and
    /// above that it runs if canRun is set.
    /// </summary>
    public float idleSpeed = 0.2f;
    public float walkSpeed = 3;
    public bool canRun = true;

    /// <summary>
    /// A cube ignores every climb call.
    /// </summary>
    public bool isCube = false;

    Vector3 LastMonkeyPos = Vector3.zero;
    bool isChasingMonkey = false;

    // Use this for initialization
    protected virtual void Awake()
    {
        _currentState = PlayerState.IDLE;
        // A child with either chase behaviour marks this unit as chasing and seeds its last
        // position.
        if (this.gameObject.GetComponentInChildren<MonkeyChaseBehavior>() != null || this.gameObject.GetComponentInChildren<MonostatosDiscoChaseBehavior>() != null)
        {
            LastMonkeyPos = this.transform.position;
            isChasingMonkey = true;
        }
    }

    protected void Update()
    {
        if (_steerable.enabled)
        {
            Vector3 velocity = _steerable.actualVelocity;
            // Vertical speed is dropped, so only ground movement counts toward walking or running.
            velocity.y = 0;
            float actualSpeed = velocity.magnitude;

            // velocity
            if (_currentState != PlayerState.CLIMB &&
            _currentState != PlayerState.FAINT &&
            _currentState != PlayerState.ATTACKED)
            {
                // Example with the defaults: speed 0.1 stops, 2.5 walks, and 4 runs, or walks when
                // canRun is false.
                if (actualSpeed < idleSpeed)
                {
                    Stop();
                }
                else if (actualSpeed <= walkSpeed)
                {
                    // While chasing, Walk is re-sent only after the unit has moved more than 0.1
                    // since the last record. Otherwise the state is left as it was.
                    if (!isChasingMonkey)
                    {
                        Walk();
                    }
                    else if (Vector3.Distance(LastMonkeyPos, this.transform.position) > 0.1)
                    {
                        Walk();
                        LastMonkeyPos = this.transform.position;
                    }
                }
                else if (!canRun)
                {
                    Walk();
                }
                else
                {
                    Run();
                }
            }
        }

    }

    public virtual void ClimbStart(int direction)
    {
        if (!isCube)
        {
            _currentState = PlayerState.CLIMB;
            // Colliders stay off for the whole climb and come back only in ClimbEnded.
            _colliderCharacter.enabled = false;
            _playerBlockBlock.enabled = false;
            // A direction of 1 means up. Any other value is treated as down.
            if (direction == 1)
            {
                _animation.ClimbUpStart();
            }
            else
            {
                _animation.ClimbDownStart();
            }
        }
    }

    /// <summary>
    /// Only stops the climb animation. The state stays CLIMB until ClimbEnded.
    /// </summary>
    public virtual void ClimbStop(int direction)
    {
        if (!isCube)
        {
            if (direction == 1)
            {
                _animation.ClimbUpStop();
            }
            else
            {
                _animation.ClimbDownStop();

            }
        }
    }

    public virtual void ClimbEnded()
    {
        if (!isCube)
        {
            // Idles the animation and steps too, as Stop would, since Stop skips an IDLE unit.
            _currentState = PlayerState.IDLE;
            _animation.Idle();
            _colliderCharacter.enabled = true;
            _playerBlockBlock.enabled = true;
        }
    }

    public virtual void Stop()
    {
        // Update calls Stop every frame while slow. Skipping when already idle keeps Idle from
        // restarting the random idle loop each frame.
        if (_currentState != PlayerState.IDLE)
        {
            _currentState = PlayerState.IDLE;
            _animation.Idle();
        }
    }

    /// <summary>
    /// Walk has no such guard. PlayerAnimationScript starts steps only when they are not already
    /// playing, so repeated calls are harmless.
    /// </summary>
    public virtual void Walk()
    {
        _currentState = PlayerState.WALK;
        _animation.Walk();
    }

    public virtual void Run()
    {
        _currentState = PlayerState.RUN;
        _animation.Run();
    }

    public virtual void Die(bool enableGravity = false)
    {
        _currentState = PlayerState.FAINT;
        // With gravity, the rigidbody turns non-kinematic and falls, root motion is turned off,
        // and the field pointer is disabled.
        if (enableGravity)
        {
            _rigidbody.useGravity = true;
            _rigidbody.isKinematic = false;
            _animation.Faint(true);
            _currentFieldPointer.DisableFieldPointer();
        }
        else
        {
            _animation.Faint();
        }

        _playerBlockBlock.enabled = false;
        _colliderCharacter.enabled = false;
        // Turning steering off also keeps Update from changing the state afterwards.
        DisableSteering();
    }

    public void Attacked()
    {
        _currentState = PlayerState.ATTACKED;
        _animation.Attacked();
    }

    public void DisableSteering()
    {
        _steerable.enabled = false;
    }

    public void EnableSteering()
    {
        _steerable.enabled = true;
    }

    public void EnableFindingPath()
    {
        _pathable.enabled = true;
    }

    public void DisableFindingPath()
    {
        _pathable.enabled = false;
    }

    public void StartDance()
    {
        _currentState = PlayerState.DANCE;
        _animation.StartDance();
    }

    public void StopDance()
    {
        // Goes straight to IDLE without calling Idle on the animation, so the random idle loop is
        // not restarted here.
        _currentState = PlayerState.IDLE;
        _animation.StopDance();
    }

    public void FadeOut(float time)
    {
    }

    public void FadeIn(float time)
    {
    }
    Vector3 _sarastroGoPoint;
    Vector3 _sarastroSocket;

    /// <summary>
    /// Stores the target and starts a walk that moves the transform directly, bypassing steering.
    /// </summary>
    public void GoToSarastro(Vector3 _goPoint)
    {
        _sarastroGoPoint = _goPoint;
        StartCoroutine(GoToSarastro());
    }

    IEnumerator GoToSarastro()
    {
        // Moves at 1.8 units per second facing +x until within 0.2 of the target, so a 3.6-unit
        // gap takes about 2 s.
        while (Vector3.Distance(this.transform.position, _sarastroGoPoint) > 0.2f)
        {
            this.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
            this.transform.position = Vector3.MoveTowards(this.transform.position, _sarastroGoPoint, Time.deltaTime * 1.8f);
            yield return 0;
        }

        // Then faces a fixed point at the unit's own height, so only the yaw changes.
        this.transform.rotation = Quaternion.LookRotation((new Vector3(5.73f, this.transform.position.y, -5.55f)) - this.transform.position);
        // Stop switches the animation to idle only when the state is not already IDLE.
        Stop();
        yield break;
    }

    /// <summary>
    /// In the base class, caging only switches path finding off; subclasses add more.
    /// </summary>
    public virtual void LockInCage()
    {
        DisableFindingPath();
    }

    public virtual void ReleaseFromCage()
    {
        EnableFindingPath();
    }
}

/*
 * Turns character states into Animator parameters and a footstep AudioSource. The float "movement"
 * selects idle, walk or run, and bools drive climbing, dance, attacked and faint. While idle, a
 * coroutine periodically sets a random idle integer from a configured list and resets it to 0
 * shortly after. One AudioSource swaps between walk and ladder clips. Update mutes it while the
 * game is paused or while this unit's entry in PublicStatics._UnitsTab is 99.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class PlayerAnimationScript : MonoBehaviour
{

    [SerializeField]
    protected Animator _animator;

    /// <summary>
    /// Bounds in seconds for the random wait between idle variations.
    /// </summary>
    [SerializeField]
    private float _timeToRandomIdleMin = 9f, _timeToRandomIdleMax = 15f;

    [Tooltip("Wpisujesz wartosc random_idle z controllera animacji. Wartosc jest ustawiana w transition z idle do podmienianej")]
    [SerializeField]
    private int[] _randomAnimations;
    /// <summary>
    /// Values for the movement float: 0 for idle, 0.1 for walk, 0.2 for run.
    /// </summary>
    private float _idleSpeed = 0.0f;

    private float _walkSpeed = 0.1f;
    private float _runSpeed = 0.2f;

    private string _movementName = "movement";

    private string _climbUpName = "climb_up";
    private string _climbDownName = "climb_down";

    private string _attackedName = "attacked";
    private string _faintName = "faint";

    private string _dance = "dance";

    private string _idleRandom = "random_idle";

    [SerializeField] AudioClip walk;
    [SerializeField] AudioClip ladder;
    AudioSource walkSound;

    /// <summary>
    /// ID taken from a PlayerSwitcher on the same object, or -1 when there is none.
    /// </summary>
    int _myId;
    /// <summary>
    /// Footstep volume as set on the AudioSource, restored when the mute condition clears.
    /// </summary>
    float _volume;

    protected IEnumerator _rAnim;

    void Awake()
    {
        // Awake needs an AudioSource on this object, since RequireComponent covers only the
        // Animator.
        walkSound = GetComponent<AudioSource>();

        _myId = GetComponent<PlayerSwitcher>() != null ? GetComponent<PlayerSwitcher>()._myID : -1;
        walkSound.clip = walk;
        _volume = walkSound.volume;
        // Calling Idle here stops steps and starts the random idle loop before any other state
        // call.
        Idle();
    }

    protected void StartRandomizeIdle()
    {
        if (_randomAnimations != null && _randomAnimations.Length > 0)
        {
            // Stopping any previous loop first keeps a single RandomizeIdle running.
            StopRandomizeIdle();
            _rAnim = RandomizeIdle();
            StartCoroutine(_rAnim);
        }
    }

    protected void StopRandomizeIdle()
    {
        if (_rAnim != null)
            StopCoroutine(_rAnim);
    }

    void Update()
    {
        // _myId is read only when a PlayerSwitcher exists, so -1 never indexes the table.
        if (PublicStatics.isPaused ||
            (GetComponent<PlayerSwitcher>() != null && PublicStatics._UnitsTab[_myId] == 99))
        {
            walkSound.volume = 0;
        }
        else
        {
            // Needs a PlayerControllerScript on the same object. Once it reports didLeaveStage,
            // the volume is no longer restored, so a muted source stays muted.
            if (!walkSound.transform.GetComponent<PlayerControllerScript>().didLeaveStage)
            {
                walkSound.volume = _volume;
            }
        }
    }

    public void Idle()
    {
        // Root motion is turned back on here, since Faint(true) turns it off.
        _animator.applyRootMotion = true;
        _animator.SetFloat(_movementName, _idleSpeed);

        walkSound.Stop();

        StartRandomizeIdle();
    }

    public void Walk()
    {
        StopRandomizeIdle();

        _animator.SetFloat(_movementName, _walkSpeed);

        if (!walkSound.isPlaying)
        {
            walkSound.Play();
        }
    }

    public void Run()
    {
        StopRandomizeIdle();

        _animator.SetFloat(_movementName, _runSpeed);
        if (!walkSound.isPlaying)
        {
            walkSound.Play();
        }
    }

    public void ClimbUpStart()
    {
        StopRandomizeIdle();

        // The clip stays ladder until ChangeToWalk or ClimbDownStop sets walk again.
        walkSound.clip = ladder;

        _animator.SetBool(_climbUpName, true);
        if (!walkSound.isPlaying)
        {
            walkSound.Play();
        }

    }

    public void ClimbUpStop()
    {
        StopRandomizeIdle();

        _animator.SetBool(_climbUpName, false);
        walkSound.Stop();

        // After climbing up, walk steps return after 1 s, once the stop animation has had time to
        // play, if the character still moves.
        StartCoroutine(ChangeToWalk());

    }

    public void ClimbDownStart()
    {
        StopRandomizeIdle();

        walkSound.clip = ladder;

        _animator.SetBool(_climbDownName, true);

        // Unlike ClimbUpStart, which plays at once, the ladder sound starts 0.8 s later.
        StartCoroutine(ChangeToLadder());
    }

    public void ClimbDownStop()
    {
        StopRandomizeIdle();
        _animator.SetBool(_climbDownName, false);
        // The walk clip is set back without playing it. The next Walk or Run starts it.
        walkSound.clip = walk;
    }

    public void StartDance()
    {
        StopRandomizeIdle();

        _animator.SetBool(_dance, true);
        walkSound.Stop();
    }

    public void StopDance()
    {
        StopRandomizeIdle();
        _animator.SetBool(_dance, false);
    }

    public void Attacked()
    {
        StopRandomizeIdle();

        _animator.SetBool(_attackedName, true);
        // The bool is cleared 0.1 s later, so it acts as a one-shot trigger.
        StartCoroutine(PlayBoolOnce(_attackedName));
    }

    public void Faint(bool disableAnimMove = false)
    {
        StopRandomizeIdle();

        if (disableAnimMove)
        {
            // Root motion stays off until the next Idle call.
            _animator.applyRootMotion = false;
        }

        _animator.SetBool(_faintName, true);
        StartCoroutine(PlayBoolOnce(_faintName));
    }

    protected IEnumerator PlayBoolOnce(string key)
    {
        yield return new WaitForSeconds(0.1f);
        _animator.SetBool(key, false);
    }

    protected IEnumerator PlayIntOnce(string key, int value)
    {
        yield return new WaitForSeconds(0.1f);
        _animator.SetInteger(key, value);
    }

    protected IEnumerator ChangeToLadder()
    {
        yield return new WaitForSeconds(0.8f);
        walkSound.clip = ladder;
        walkSound.Play();
    }

    protected IEnumerator ChangeToWalk()
    {
        yield return new WaitForSeconds(1);
        walkSound.clip = walk;
        // No steps for a character that is idle or dead by then.
        if (GetComponent<PlayerControllerScript>().IsActive)
        {
            walkSound.Play();
        }

    }

    protected IEnumerator RandomizeIdle()
    {
        while (true)
        {
            // Example: with 9 and 15, each variation comes 9 to 15 s after the previous one.
            yield return new WaitForSeconds(Random.Range(_timeToRandomIdleMin, _timeToRandomIdleMax));
            // The integer Random.Range excludes its maximum, so any entry can be picked and none
            // past the end.
            int animation = _randomAnimations[Random.Range(0, _randomAnimations.Length)];
            _animator.SetInteger(_idleRandom, animation);
            // Resetting to 0 after 0.1 s lets each pick fire its transition once.
            StartCoroutine(PlayIntOnce(_idleRandom, 0));

        }
    }
}

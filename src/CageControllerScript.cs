/*
 * Drives a cage block whose spikes scale up to close and down to open. It closes while any linked
 * button holds it active and opens a delay after the last release. One character inside the
 * trigger is tracked as _candidate: an empty cage closes at once, while an occupied one waits
 * until that character is within _maxDistance and then locks it in. Close and Open swap the
 * block's tag, lock or unlock its swipeBox, toggle a RemoveDynamicObstacle seen in the trigger,
 * and raise the static OnCageStateChanged event. Both directions share _closeCoroutine, so a new
 * request always stops the pending one.
 */
using System.Collections;
using UnityEngine;

public class CageControllerScript : AActivateBlockScript
{
    [SerializeField]
    Transform _spikes;
    [SerializeField]
    float _maxDistance = 1f;
    [SerializeField]
    float _offsetTime = 1f;
    [SerializeField]
    float _offset = 1f;
    [SerializeField]
    float _openDelay = 0.5f;
    [SerializeField]
    float _delayForFullCage = 0.25f;
    [SerializeField]
    string _acceptTag = "Czujka";
    public delegate void CageHandler(CageControllerScript cage);
    /// <summary>
    /// Static and shared by every cage; the empty delegate lets it be invoked with no subscribers
    /// and no null check.
    /// </summary>
    public static CageHandler OnCageStateChanged = delegate { };

    public bool IsEmpty { get { return _candidate == null; } }
    /// <summary>
    /// Reports button pressure, not spike state: it turns true as soon as Activate runs, before
    /// CloseCoroutine has actually closed the cage.
    /// </summary>
    public bool IsClosed { get { return _activationCounter > 0; } }

    /// <summary>
    /// Actual spike state, set by Close and Open; it ends the polling loops in CloseCoroutine and
    /// OpenCoroutine.
    /// </summary>
    bool _isClosed;
    PlayerControllerScript _candidate;
    Vector3 _closedVector;
    Vector3 _openVector;
    IEnumerator _lerpCoroutine;
    IEnumerator _closeCoroutine;
    /// <summary>
    /// Activate calls not yet matched by Deactivate; with two buttons pressed it is 2, and opening
    /// starts only when both are released.
    /// </summary>
    int _activationCounter;
    SFXController sfx;
    RemoveDynamicObstacle _dynamicObstacle;
    IEnumerator _fullCageDelay;


    public void Start()
    {
        // Start needs a GameObject tagged SFX carrying an SFXController; without one, this line
        // throws.
        sfx = GameObject.FindGameObjectWithTag("SFX").GetComponent<SFXController>();

        // Closed spikes have y scale 6 and keep their authored x and z; the open scale is the same
        // with y set to 0.
        _closedVector = new Vector3(_spikes.localScale.x, 6f, _spikes.localScale.z);
        _openVector = _closedVector;
        _openVector.y = 0f;

        // Animates the spikes from their authored scale down to open when the scene starts.
        _lerpCoroutine = LerpCoroutine(_openVector);

        StartCoroutine(_lerpCoroutine);
    }

    public override void Activate(ActivationButtonScript button)
    {
        _activationCounter++;
        // Only the step from 0 to 1 starts closing; further presses just raise the count.
        if (_activationCounter == 1)
        {
            if (_closeCoroutine != null)
            {
                StopCoroutine(_closeCoroutine);
            }
            _closeCoroutine = CloseCoroutine();
            StartCoroutine(_closeCoroutine);
        }
    }

    public override void Deactivate(ActivationButtonScript button)
    {
        _activationCounter--;
        // Only the last release starts the delayed opening.
        if (_activationCounter == 0)
        {
            if (_closeCoroutine != null)
            {
                StopCoroutine(_closeCoroutine);
            }
            _closeCoroutine = OpenCoroutine();
            StartCoroutine(_closeCoroutine);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Remembers the last RemoveDynamicObstacle to enter; exit never clears it, so it stays
        // referenced after leaving.
        if (other.GetComponent<RemoveDynamicObstacle>() != null)
        {
            _dynamicObstacle = other.GetComponent<RemoveDynamicObstacle>();
        }
        PlayerControllerScript player = other.attachedRigidbody == null ? null : other.attachedRigidbody.GetComponent<PlayerControllerScript>();
        // Only the first qualifying character becomes the candidate; others are ignored while it
        // stays inside.
        if (_candidate == null && player != null && other.name == _acceptTag)
        {
            _candidate = player;

            if (_fullCageDelay != null)
            {
                StopCoroutine(_fullCageDelay);
            }


        }
    }

    public void OnTriggerExit(Collider other)
    {
        PlayerControllerScript player = other.attachedRigidbody == null ? null : other.attachedRigidbody.GetComponent<PlayerControllerScript>();
        // Only the tracked character leaving empties the cage.
        if (_candidate != null && player == _candidate && other.name == _acceptTag)
        {
            _candidate = null;

            if (_fullCageDelay != null)
            {
                StopCoroutine(_fullCageDelay);
            }
            // Restarts the _delayForFullCage wait; Close, Open and a new candidate entering all
            // stop it.
            _fullCageDelay = FullCageDelay();
            StartCoroutine(_fullCageDelay);
            // The leaving character no longer pins the block, so its swipeBox is unlocked for
            // moving.
            GetComponent<swipeBox>().CantMoveNeverAndEver = false;
            GetComponent<swipeBox>().unMovable = false;
        }
    }

    IEnumerator LerpCoroutine(Vector3 destination)
    {
        float elapsed = 0f;
        while (elapsed < _offsetTime)
        {
            yield return null;
            elapsed = Mathf.Min(_offsetTime, (elapsed + Time.deltaTime));
            _spikes.localScale = Vector3.Lerp(_spikes.localScale, destination, elapsed / _offsetTime);
        }
    }

    /// <summary>
    /// Polls every frame until closed: with no candidate it closes on the first frame, and with one
    /// it keeps waiting until the candidate's position is within _maxDistance of the cage, then
    /// locks it and closes. If the candidate leaves meanwhile, the next frame closes the empty
    /// cage.
    /// </summary>
    IEnumerator CloseCoroutine()
    {
        while (!_isClosed)
        {
            yield return null;
            if (_candidate == null)
            {
                Close();
            }
            else if (_candidate != null && Vector3.Distance(_candidate.transform.position, transform.position) < _maxDistance)
            {
                _candidate.LockInCage();
                Close();
            }
        }
    }

    IEnumerator FullCageDelay()
    {
        yield return new WaitForSeconds(_delayForFullCage);
    }

    void Close()
    {
        // LadderControllerScript's height search skips blocks with this tag, so no ladder can end
        // on a closed cage.
        tag = "NotWalkable";
        if (_fullCageDelay != null)
        {
            StopCoroutine(_fullCageDelay);
        }


        // Both swipeBox flags are set so the closed cage cannot be moved.
        GetComponent<swipeBox>().unMovable = true;
        GetComponent<swipeBox>().CantMoveNeverAndEver = true;
        sfx.Play("cageDown");
        HapticsManager.Instance.Play(35);
        _isClosed = true;
        // Skipped while no RemoveDynamicObstacle has entered the trigger yet.
        if (_dynamicObstacle != null)
        {
            _dynamicObstacle.EnableScript(true);
        }
        if (_lerpCoroutine != null)
        {
            StopCoroutine(_lerpCoroutine);
        }
        _lerpCoroutine = LerpCoroutine(_closedVector);
        StartCoroutine(_lerpCoroutine);
        OnCageStateChanged(this);
    }
    /// <summary>
    /// Waits _openDelay, then opens on the next frame and releases any candidate; the loop body
    /// runs once because Open clears _isClosed. If the cage never finished closing, nothing
    /// happens.
    /// </summary>
    IEnumerator OpenCoroutine()
    {
        yield return new WaitForSeconds(_openDelay);
        while (_isClosed)
        {
            yield return null;
            Open();
            if (_candidate != null)
            {
                _candidate.ReleaseFromCage();
            }
        }
    }

    void Open()
    {
        tag = "Platform";
        if (_fullCageDelay != null)
        {
            StopCoroutine(_fullCageDelay);
        }
        // An occupied cage keeps its swipeBox locked after opening; OnTriggerExit unlocks it when
        // the character leaves.
        if (IsEmpty)
        {
            GetComponent<swipeBox>().CantMoveNeverAndEver = false;
            GetComponent<swipeBox>().unMovable = false;
        }

        sfx.Play("cageUp");
        HapticsManager.Instance.Play(41);
        // The obstacle is only disabled when the cage is empty.
        if (IsEmpty && _dynamicObstacle != null)
        {
            _dynamicObstacle.EnableScript(false);
        }
        _isClosed = false;
        
        
        if (_lerpCoroutine != null)
        {
            StopCoroutine(_lerpCoroutine);
        }
        _lerpCoroutine = LerpCoroutine(_openVector);
        StartCoroutine(_lerpCoroutine);
        OnCageStateChanged(this);
    }
}

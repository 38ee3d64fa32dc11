/*
 * Moves a pressure button down when a character's trigger collider enters and back up when it
 * leaves, and passes press and release on to every linked AActivateBlockScript only when that
 * collider belongs to the configured invoker rigidbody. Enter and exit share _acceptableCollider,
 * which holds the single collider pressing the button, so another character's collider is ignored
 * until that one leaves. Each transition stops the running animation before starting a new one, so
 * only one coroutine drives position and rim at a time. Start caches the rest and pressed
 * positions and the material, so it must run before any trigger event.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ActivationButtonScript : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Postac mogaca wchodzec w interakcje z buttonem")]
    Rigidbody _invoker;

    [SerializeField]
    [Tooltip("Windy, klatki, wszystko co dziedziczy po abstrakcyjnej klasie AActivateBlockScript")]
    AActivateBlockScript[] _activable;

    [SerializeField]
    float _offset = 1f;
    [SerializeField]
    float _offsetTime = 0.25f;

    [SerializeField]
    string _acceptableColliderTag = "ColliderCharacter";

    [SerializeField]
    private float _minRim = 1f;
    [SerializeField]
    private float _maxRim = 3f;

    /// <summary>
    /// Renderer.material hands back this renderer's own material instance, so changing _RimPower
    /// glows only this button.
    /// </summary>
    private Material _material;
    private SFXController _sfx;
    private Vector3 _downVector;
    private Vector3 _upVector;
    /// <summary>
    /// Handle to the running press or release animation, kept so the next transition can stop it
    /// first.
    /// </summary>
    private IEnumerator _lerpCoroutine;

    /// <summary>
    /// Collider currently holding the button down, or null when nobody is on it; enter accepts only
    /// when this is null or the same collider, and exit clears it.
    /// </summary>
    private Collider _acceptableCollider;
    private PlayerControllerScript _player;
    public PlayerControllerScript Player { get { return _player; } }

    public void Start()
    {
        if (_invoker == null)
        {
            Debug.LogError("Invoker nie moze byc nullem! Podepnij gracza ktory moze aktywowac button");
        }
        _sfx = SFXController.Instance;
        _upVector = transform.localPosition;

        // Pressed position is the rest position lowered by _offset in local space; for example,
        // rest y 2 with offset 1 gives pressed y 1.
        _downVector = _upVector;
        _downVector.y -= _offset;

        _material = GetComponent<Renderer>().material;
        // The button starts with the unpressed rim value, matching the release animation's target.
        _material.SetFloat("_RimPower", _maxRim);
    }

    public void OnTriggerEnter(Collider other)
    {
        // Colliders with no rigidbody, or whose rigidbody carries no PlayerControllerScript, are
        // ignored.
        PlayerControllerScript player = other.attachedRigidbody == null ? null : other.attachedRigidbody.GetComponent<PlayerControllerScript>();
        if (player != null)
        {
            if (_acceptableCollider == null || _acceptableCollider == other)
            {
                // Enter and exit both match the collider's name against this field, so press and
                // release pair up whatever the collider's tag.
                if (other.name.Equals(_acceptableColliderTag))
                {
                    // Only for a character whose root object is tagged Player, the
                    // currentFieldPointer under its rigidbody is told it stands on a button.
                    if (other.transform.root.tag == "Player")
                    {
                        other.attachedRigidbody.GetComponentInChildren<currentFieldPointer>().isOnAButton = true;
                    }
                    _player = player;
                    _acceptableCollider = other;
                    _sfx.Play("lift_button");
                    if (_lerpCoroutine != null)
                    {
                        StopCoroutine(_lerpCoroutine);
                    }
                    // Any accepted character sinks the button, but the rim changes only when the
                    // invoker presses it.
                    _lerpCoroutine = LerpCoroutine(_downVector, _minRim, other.attachedRigidbody == _invoker);
                    StartCoroutine(_lerpCoroutine);
                    if (other.attachedRigidbody == _invoker)
                    {
                        if (GameCenterManagerScript.Instance)
                        {
                            GameCenterManagerScript.Instance.Achieved(2);
                        }
                        // Activate is called once per press; CageControllerScript counts these
                        // calls, so overlapping buttons keep it closed until every one is
                        // released.
                        foreach (AActivateBlockScript activable in _activable)
                        {
                            activable.Activate(this);
                        }
                    }
                }
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        PlayerControllerScript player = other.attachedRigidbody == null ? null : other.attachedRigidbody.GetComponent<PlayerControllerScript>();
        if (player != null)
        {
            if (_acceptableCollider == null || _acceptableCollider == other)
            {
                if (other.name.Equals(_acceptableColliderTag))
                {
                    if (other.transform.root.tag == "Player")
                    {
                        other.attachedRigidbody.GetComponentInChildren<currentFieldPointer>().isOnAButton = false;
                    }
                    _sfx.Play("lift_button");
                    if (_lerpCoroutine != null)
                    {
                        StopCoroutine(_lerpCoroutine);
                    }
                    // Release animates back to the rest position and the maximum rim.
                    _lerpCoroutine = LerpCoroutine(_upVector, _maxRim, other.attachedRigidbody == _invoker);
                    StartCoroutine(_lerpCoroutine);
                    // Deactivate mirrors Activate so the activables' counters stay balanced for
                    // each press and release of the same collider.
                    if (other.attachedRigidbody == _invoker)
                    {
                        foreach (AActivateBlockScript activable in _activable)
                        {
                            activable.Deactivate(this);
                        }
                    }
                    // Clearing the holder after release lets the next character's collider press
                    // the button.
                    _acceptableCollider = null;
                    _player = null;
                }
            }
        }
    }

    /// <summary>
    /// Each frame lerps from the current position toward the destination with t = elapsed /
    /// _offsetTime, so motion eases out, and the last frame at t = 1 lands exactly on the
    /// destination. With _offsetTime 0.25 and 0.05 s frames, t runs 0.2, 0.4, 0.6, 0.8, 1.0.
    /// Clamping elapsed to _offsetTime keeps t at most 1 and ends the loop.
    /// </summary>
    private IEnumerator LerpCoroutine(Vector3 destination, float rim, bool invokerOnTop)
    {
        float elapsed = 0f;
        while (elapsed < _offsetTime)
        {
            // Yielding first means the first step happens on the next frame, not on the frame that
            // started the coroutine.
            yield return null;
            elapsed = Mathf.Min(_offsetTime, elapsed + Time.deltaTime);
            transform.localPosition = Vector3.Lerp(transform.localPosition, destination, elapsed / _offsetTime);
            if (invokerOnTop)
            {
                _material.SetFloat("_RimPower", Mathf.Lerp(_material.GetFloat("_RimPower"), rim, elapsed / _offsetTime));
            }
        }
    }
    /// <summary>
    /// Same position easing as LerpCoroutine without touching the rim.
    /// </summary>
    private IEnumerator DelayCoroutine(Vector3 destination)
    {
        float elapsed = 0f;
        while (elapsed < _offsetTime)
        {
            yield return null;
            elapsed = Mathf.Min(_offsetTime, elapsed + Time.deltaTime);
            transform.localPosition = Vector3.Lerp(transform.localPosition, destination, elapsed / _offsetTime);
        }
    }

}

/*
 * Animates a ladder's visible height. The _ladder transform's y scale grows or shrinks to a target
 * with a brief overshoot, while a pool of rung objects is switched on or off to match the current
 * height. BuildLadder is the only entry point: it stores the target, plays sound and haptics, and
 * runs one coroutine, stopping any previous one so that only one animation drives the shared
 * _elapsed and the scales. Awake lays out the rungs and collapses the ladder to zero height, so it
 * must run before the first build.
 */
using System.Collections;
using UnityEngine;

public class LadderBuilderScript : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Pula szczebli zamiast instancjonowania")]
    private GameObject[] _footsteps;

    [SerializeField]
    private float _rotationValue = 90f;

    [SerializeField]
    private float _scaleFactor = 1f;

    [SerializeField]
    private float _peakOffset = 0.2f;

    [SerializeField]
    private float _footstepsPeakOffset = 0.2f;

    [SerializeField]
    private float _peakDelay = 0.1f;

    [SerializeField]
    private float _ladderDelay = 0.2f;

    [SerializeField]
    private float _footstepDistance = 4.45f;

    [SerializeField]
    [Tooltip("Obiekt drabiny do skalowania")]
    private Transform _ladder;

    [Tooltip("Kontener na szczeble")]
    [SerializeField]
    Transform _footstepsTransform;

    [SerializeField]
    private float _maxHeight = 10f;

    [SerializeField]
    string _soundKey = "ladder";

    [SerializeField]
    public bool _rotate;

    /// <summary>
    /// Set when either animation finishes, including one that shrinks the ladder.
    /// </summary>
    private bool _isBuilt = false;
    public bool IsBuilt { get { return _isBuilt; } }
    private float _height = 0f;
    public float Height { get { return _height; } }

    private IEnumerator _currentEnumerator;
    public bool IsBuilding { get { return _currentEnumerator != null; } }

    /// <summary>
    /// Shared by both animation phases and reset at the start of each.
    /// </summary>
    private float _elapsed;

    private SFXController _sfx;

    private void Awake()
    {
        _sfx = SFXController.Instance;
        // Turns the ladder once about its local y axis by _rotationValue degrees.
        if (_rotate)
            this.transform.Rotate(new Vector3(0, _rotationValue));

        
        _ladder.localScale = new Vector3(_ladder.localScale.x, 0, _ladder.localScale.z);

        for (int i = 0; i < _footsteps.Length; i++)
        {
            Transform footstep = _footsteps[i].transform;
            // Rung i sits at (i + 1) * _footstepDistance; with spacing 4.45, rung 0 is at 4.45 and
            // rung 2 at 13.35. Every rung starts hidden.
            footstep.localPosition = new Vector3(footstep.localPosition.x, _footstepDistance + i * _footstepDistance, footstep.localPosition.z);
            footstep.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Buduje lub skraca drabine do docelowej wysokosci, z animacja skali i szczebli.
    /// </summary>
    /// <param name="height"> Docelowa wysokosc</param>
    public void BuildLadder(float height)
    {
        // Exact float comparison: an equal height skips the animation, the sound and the haptics.
        if (height == _height)
        {
            return;
        }

        if (_currentEnumerator != null)
            StopCoroutine(_currentEnumerator);

        if (height > _height)
        {
            _currentEnumerator = UpLadderEnumerator(height);
        }
        else
        {
            _currentEnumerator = DownLadderEnumerator(height);
        }
        // _height takes the target before the animation runs, so Height reports the target at
        // once, and the next call compares against it rather than the visible scale.
        _height = height;
        _sfx.Play(_soundKey);
        HapticsManager.Instance.Play(21);
        StartCoroutine(_currentEnumerator);
    }

    /// <summary>
    /// Phase one grows from the current scale to the target plus _peakOffset over _ladderDelay
    /// while the rung container stretches to 1 + _footstepsPeakOffset; phase two settles to the
    /// exact target over _peakDelay. With heightTo 3, _peakOffset 0.2 and _scaleFactor 1, y goes up
    /// to 3.2 and then back to 3.
    /// </summary>
    IEnumerator UpLadderEnumerator(float heightTo)
    {
        _elapsed = 0f;
        Vector3 startScale = _ladder.localScale;
        Vector3 endScale = new Vector3(startScale.x, (heightTo + _peakOffset) * _scaleFactor, startScale.z);
        Vector3 endScaleDefault = new Vector3(startScale.x, heightTo * _scaleFactor, startScale.z);

        Vector3 footstepsStartScale = new Vector3(_footstepsTransform.localScale.x, 1, _footstepsTransform.localScale.x);
        Vector3 footstepsEndScale = new Vector3(footstepsStartScale.x, 1 + _footstepsPeakOffset, footstepsStartScale.z);

        while (_elapsed < _ladderDelay)
        {
            yield return null;
            _elapsed = Mathf.Min(1, _elapsed + Time.deltaTime);
            // Only the y of the interpolated vector is used; x and z keep the ladder's current
            // scale.
            _ladder.localScale = new Vector3(_ladder.localScale.x, Vector3.Slerp(startScale, endScale, _elapsed / _ladderDelay).y, _ladder.localScale.z);
            _footstepsTransform.localScale = new Vector3(_footstepsTransform.localScale.x, Vector3.Slerp(footstepsStartScale, footstepsEndScale, _elapsed / _ladderDelay).y, _footstepsTransform.localScale.z);
            
            // A rung shows when its height is below a fraction of the top rung's height, the
            // fraction being min(target, current height) / _maxHeight. With _maxHeight 10, the
            // ladder at 5 and the top rung at 22.25, the threshold is 11.125, so rungs at 4.45 and
            // 8.9 show and 13.35 does not.
            float heightPercentage = Mathf.Min(heightTo, (_ladder.localScale.y / _scaleFactor)) / _maxHeight;
            for (int i = 0; i < _footsteps.Length; i++)
            {
                if (heightPercentage * _footsteps[_footsteps.Length - 1].transform.localPosition.y > _footsteps[i].transform.localPosition.y)
                {
                    _footsteps[i].SetActive(true);
                }
                else
                {
                    _footsteps[i].SetActive(false);
                }
            }
        }

        // Phase two starts from wherever phase one left the scale.
        _elapsed = 0f;
        startScale = _ladder.localScale;
        while (_elapsed < _peakDelay)
        {
            yield return null;
            _elapsed = Mathf.Min(1, _elapsed + Time.deltaTime);
            _ladder.localScale = new Vector3(_ladder.localScale.x, Vector3.Slerp(startScale, endScaleDefault, _elapsed / _peakDelay).y, _ladder.localScale.z);
            // The rung container moves back toward scale 1 while the ladder settles.
            _footstepsTransform.localScale = new Vector3(_footstepsTransform.localScale.x, Vector3.Slerp(footstepsEndScale, footstepsStartScale, _elapsed / _ladderDelay).y, _footstepsTransform.localScale.z);
        }
        _isBuilt = true;
    }

    /// <summary>
    /// Runs in reverse order: first an upward overshoot of _peakOffset * _scaleFactor over
    /// _peakDelay, then a shrink to the target over _ladderDelay while rungs are hidden. Going from
    /// 5 to 2 with a 0.2 peak, y runs 5 to 5.2 to 2.
    /// </summary>
    IEnumerator DownLadderEnumerator(float heightTo)
    {
        _elapsed = 0f;
        Vector3 startScale = _ladder.localScale;
        Vector3 endScale = new Vector3(startScale.x, startScale.y + _peakOffset * _scaleFactor, startScale.z);
        Vector3 endScaleDefault = new Vector3(startScale.x, heightTo * _scaleFactor, startScale.z);

        Vector3 footstepsStartScale = new Vector3(_footstepsTransform.localScale.x, 1, _footstepsTransform.localScale.x);
        Vector3 footstepsEndScale = new Vector3(footstepsStartScale.x, 1 + _footstepsPeakOffset, footstepsStartScale.z);

        while (_elapsed < _peakDelay)
        {
            yield return null;
            _elapsed = Mathf.Min(1, _elapsed + Time.deltaTime);
            _ladder.localScale = new Vector3(_ladder.localScale.x, Vector3.Slerp(startScale, endScale, _elapsed / _peakDelay).y, _ladder.localScale.z);
            _footstepsTransform.localScale = new Vector3(_footstepsTransform.localScale.x, Vector3.Slerp(footstepsStartScale, footstepsEndScale, _elapsed / _ladderDelay).y, _footstepsTransform.localScale.z);
        }

        _elapsed = 0f;
        startScale = _ladder.localScale;
        while (_elapsed < _ladderDelay)
        {
            yield return null;
            _elapsed = Mathf.Min(1, _elapsed + Time.deltaTime);
            _ladder.localScale = new Vector3(_ladder.localScale.x, Vector3.Slerp(startScale, endScaleDefault, _elapsed / _ladderDelay).y, _ladder.localScale.z);
            _footstepsTransform.localScale = new Vector3(_footstepsTransform.localScale.x, Vector3.Slerp(footstepsEndScale, footstepsStartScale, _elapsed / _ladderDelay).y, _footstepsTransform.localScale.z);
            
            // Unlike the upward pass, the fraction here is not capped by the target, and a rung at
            // or above the threshold is hidden.
            float heightPercentage = (_ladder.localScale.y / _scaleFactor) / _maxHeight;
            // Walks the rungs from the last index down to 0.
            for (int i = _footsteps.Length; i-- > 0;)
            {
                if (heightPercentage * _footsteps[_footsteps.Length - 1].transform.localPosition.y <= _footsteps[i].transform.localPosition.y)
                {
                    _footsteps[i].SetActive(false);
                }
                else
                {
                    _footsteps[i].SetActive(true);
                }
            }
        }
        _isBuilt = true;
    }

}

/*
 * Fades an audio source in on start and out on Stop, with one fade coroutine running at a time. It
 * also switches a low-pass filter between a muffled and an open setting. Play and Stop each cancel
 * the current fade before starting their own. StopPlaying always starts from _volume, not from the
 * source's current level.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(AudioLowPassFilter))]
public class MusicManagerScript : MonoBehaviour
{
    [SerializeField]
    AudioSource _source;

    [SerializeField]
    AudioLowPassFilter _filter;

    /// <summary>
    /// Target level of the fade-in and starting level of the fade-out. Changing it does not alter a
    /// source that has already faded in.
    /// </summary>
    [SerializeField]
    [Range(0f, 1f)]
    private float _volume = 0.2f;
    public float MusicVolume
    {
        get { return _volume; }
        set { _volume = value; }
    }

    private bool _lowPass;
    public bool LowPass
    {
        get { return _lowPass; }
        // Each set applies the filter settings at once, even when the value is unchanged.
        set
        {
            _lowPass = value;
            if (!_lowPass)
            {
                DisableFilter();
            }
            else
            {
                EnableFilter();
            }
        }
    }

    [SerializeField]
    private float _fadeInTime = 1f;
    public float FadeInTime
    {
        get { return _fadeInTime; }
        set { _fadeInTime = value; }
    }

    [SerializeField]
    private float _fadeOutTime = 1f;
    public float FadeOutTime
    {
        get { return _fadeOutTime; }
        set { _fadeOutTime = value; }
    }

    public AudioSource Source { get { return _source; } }

    /// <summary>
    /// Held so the running fade can be stopped, since StopCoroutine needs the same enumerator
    /// object.
    /// </summary>
    private IEnumerator _currentEffect;

    // Use this for initialization
    void Start()
    {
        Play();
    }

    public void Play()
    {
        if (_currentEffect != null)
        {
            StopCoroutine(_currentEffect);
        }

        _currentEffect = StartPlaying();
        StartCoroutine(_currentEffect);
    }

    public void Stop()
    {
        if (_currentEffect != null)
        {
            StopCoroutine(_currentEffect);
        }

        _currentEffect = StopPlaying();
        StartCoroutine(_currentEffect);
    }

    IEnumerator StartPlaying()
    {
        _source.volume = 0;
        float _startTime = 0f;
        _source.Play();

        // A fade time of zero or less skips the loop and leaves the volume at 0.
        while (_startTime < _fadeInTime)
        {
            _startTime += Time.deltaTime;
            // Example: with a 1 s fade and volume 0.2, the volume is 0.1 after 0.5 s. The clamp
            // stops the last frame from overshooting.
            _source.volume = Mathf.Lerp(0, _volume, Mathf.Clamp(_startTime / _fadeInTime, 0f, 1f));
            yield return null;
        }
    }

    IEnumerator StopPlaying()
    {
        float _startTime = 0f;
        while (_startTime < _fadeOutTime)
        {
            _startTime += Time.deltaTime;
            _source.volume = Mathf.Lerp(_volume, 0, Mathf.Clamp(_startTime / _fadeOutTime, 0f, 1f));
            yield return null;
        }
        // The source stops only after the full fade. A Play that interrupts the fade cancels this,
        // so the source keeps playing.
        _source.Stop();
    }

    void EnableFilter()
    {
        // A 700 Hz cutoff with a resonance peak muffles the music. DisableFilter's 5000 Hz with Q
        // 1 lets far more through.
        _filter.cutoffFrequency = 700;
        _filter.lowpassResonanceQ = 2.5f;
    }

    void DisableFilter()
    {
        _filter.cutoffFrequency = 5000;
        _filter.lowpassResonanceQ = 1f;
    }
}

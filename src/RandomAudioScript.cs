/*
 * Plays run and fail clips through one AudioSource with PlayOneShot. It refuses to start a new
 * clip while the last one is still within its length, unless forced. Run clips are shuffled once
 * on start and then cycled in order. Fail clips are picked at random or by index. No run clip
 * plays once the level has ended.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[RequireComponent(typeof(AudioSource))]
public class RandomAudioScript : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audio;

    [SerializeField]
    private List<AudioClip> _runClips;

    [SerializeField]
    private List<AudioClip> _failClips;

    private int _index;
    private float _playTime;

    private GameControler gc;

    void Start()
    {
        // Requires an object tagged Canvas1 that carries a GameControler.
        gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();

        // Shuffles the clips once with a random key for each; runs then go through them in that order.
        _runClips = _runClips.OrderBy(ac => Guid.NewGuid()).ToList();
    }

    public void PlayFail(bool force = false)
    {
        // Check if playing
        if (!force && IsPlaying())
            return;

        AudioClip clip = _failClips[UnityEngine.Random.Range(0, _failClips.Count)];
        // Example: a 2 s clip started at time 10 blocks unforced plays until just after 12.
        _playTime = Time.time + clip.length;
        _audio.PlayOneShot(clip);
    }

    public void PlayRun(bool force = false)
    {
        if (!gc.HasLevelEnded)
        {
            // Check if playing
            if (!force && IsPlaying())
                return;

            // Play               
            AudioClip clip = _runClips[_index];
            _playTime = Time.time + clip.length;
            _audio.PlayOneShot(clip);
            // Wraps to 0 after the last clip, e.g. with 3 clips the order runs 0, 1, 2, 0.
            _index = (_index + 1) % _runClips.Count;
        }
    }

    public void PlayFailByNumber(int number, bool force = false)
    {
        // Check if playing
        if (!force && IsPlaying())
            return;

        // number must be a valid index into _failClips.
        AudioClip clip = _failClips[number];
        _playTime = Time.time + clip.length;
        _audio.PlayOneShot(clip);
    }

    public bool IsPlaying()
    {
        return Time.time <= _playTime;
    }

}

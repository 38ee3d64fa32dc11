/*
 * Shakes the camera in response to public trigger methods, each of which sets a force, a starting
 * intensity and a per-frame decay. Update then jitters the position and rotation around a recorded
 * origin pose, lowers the intensity every frame, and snaps back to the origin when it runs out.
 * Static pivot-rotation events toggle `_canShake`, so shake requests are ignored while a rotation
 * is in progress. A large shake also disables the player's steering component until Update sees
 * the shake finished.
 */
using UnityEngine;
using System.Collections;

public class ShakeCamera : MonoBehaviour
{
    public float StartShakeTimePeriod = 0.0f;

    private LevelComplete _levelControler;
    private float _shake_decay;
	private float _shake_intensity;
	private Vector3 originPosition = Vector3.zero;
	private Quaternion originRotation = Quaternion.identity;
	private float _shake_force = 0.2f;
	private bool _canShake = true;
	private bool _isCameraShaking;
	private bool _largeShake;
	private bool _startShake;
	private GameControler gc;

	private SFXController sfx;
	private void Awake()
	{
		gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();
		sfx = GameObject.FindGameObjectWithTag("SFX").GetComponent<SFXController>();
	}

	void Start()
	{
		// This only drives the `CameraHasStartShake` flag for `StartShakeTimePeriod` seconds; it
		// does not move the camera.
		if (StartShakeTimePeriod > 0.0f)
			StartCoroutine(StopShakeingOnStart());

		if (StartShakeTimePeriod > 0.0f)
			_startShake = true;

		// Intensity starts at zero, so the first Update clears this flag; until then
		// `SetStartShakeParams` will not record an origin.
		_isCameraShaking = true;
	}

    private void OnEnable()
    {
        VertPivotC.OnRotationStarted += OnRotationStarted;
        VertPivotC.OnRotationEnded += OnRotationEnded;
    }

    private void OnDisable()
    {
        VertPivotC.OnRotationStarted -= OnRotationStarted;
        VertPivotC.OnRotationEnded -= OnRotationEnded;
    }

    private void OnRotationStarted(VertPivotC camera)
    {
        _canShake = false;
    }

    private void OnRotationEnded(VertPivotC camera)
    {
        _canShake = true;
    }

    void Update()
	{
        // When `timeScale` is zero the shake freezes in place, without decaying.
        if (_shake_intensity > 0 && Time.timeScale > 0)
        {
            // A lerp factor of `deltaTime*50` is about 0.83 at 60 fps, so each frame lands close
            // to the new random target.
            transform.position = Vector3.Lerp(transform.position,
                originPosition + Random.insideUnitSphere * _shake_intensity,
                Time.deltaTime * 50);

            transform.rotation = Quaternion.Lerp(transform.rotation,
                new Quaternion(
                originRotation.x + Random.Range(-_shake_intensity, _shake_intensity) * _shake_force,
                originRotation.y + Random.Range(-_shake_intensity, _shake_intensity) * _shake_force,
                originRotation.z + Random.Range(-_shake_intensity, _shake_intensity) * _shake_force,
                originRotation.w + Random.Range(-_shake_intensity, _shake_intensity) * _shake_force),
                Time.deltaTime * 50);

			// Decay is per frame, not per second. `SmallShake` (0.02 / 0.0005) lasts 40 frames, or
			// about 14 once the level has ended.
			if (gc.HasLevelEnded)
				_shake_intensity -= _shake_decay * 3;
			else
            	_shake_intensity -= _shake_decay;

			// The shake ends on the pose it started from.
			if (_shake_intensity <= 0)
			{
				transform.position = originPosition;
				transform.rotation = originRotation;
			}
		}
		else if (_shake_intensity <= 0)
		{
			// This runs on the frame after the intensity reaches zero, and hands steering back to
			// the player.
			if (_largeShake)
            {
                GameObject.FindWithTag("Player").GetComponent<Apex.Steering.SteerableUnitComponent>().enabled = true;
				_largeShake = false;
			}
			_isCameraShaking = false;
		}
	}

	public void PuzzleElementShake()
	{
		// Puzzle and small shakes are also refused after the level has ended, while medium and
		// large shakes check only `_canShake`.
		if (_canShake && !gc.HasLevelEnded)
		{
			_shake_force = 0.2f;
			_shake_intensity = 0.02f;
			_shake_decay = 0.0003f;

			sfx.Play("shake");

			SetStartShakeParams();
		}
    }

    public void SmallShake()
	{
		if (_canShake && !gc.HasLevelEnded)
		{
			_shake_force = 0.2f;
			_shake_intensity = 0.02f;
			_shake_decay = 0.0005f;

			sfx.Play("shake");

			SetStartShakeParams();
		}
	}

	public void LargeShake()
	{
        if (!_canShake) return;

        GameObject.FindWithTag("Player").GetComponent<Apex.Steering.SteerableUnitComponent>().enabled = false;

		_shake_force = 0.18f;
		// 0.05 / 0.0003 is about 167 frames, the longest shake here.
		_shake_intensity = 0.05f;
		_shake_decay = 0.0003f;

		_largeShake = true;

        StartCoroutine(ShakeHaptics());

        sfx.Play("quake");

		SetStartShakeParams();
	}

    /// <summary>
    /// Plays six haptic effects 0.5 s apart, about 2.5 s in total.
    /// </summary>
    public IEnumerator ShakeHaptics()
    {
        HapticsManager.Instance.Play(73);
        yield return new WaitForSeconds(0.5f);
        HapticsManager.Instance.Play(74);
        yield return new WaitForSeconds(0.5f);
        HapticsManager.Instance.Play(75);
        yield return new WaitForSeconds(0.5f);
        HapticsManager.Instance.Play(76);
        yield return new WaitForSeconds(0.5f);
        HapticsManager.Instance.Play(77);
        yield return new WaitForSeconds(0.5f);
        HapticsManager.Instance.Play(78);
    }

    public void MediumShake()
	{
        if (!_canShake) return;

        _shake_force = 0.2f;
		_shake_intensity = 0.02f;
		// 0.02 / 0.003 is about 7 frames, a brief jolt.
		_shake_decay = 0.003f;

		sfx.Play("shake");

		SetStartShakeParams();
	}

	private void SetStartShakeParams()
	{
		// The origin is captured only when a fresh shake begins, so a shake triggered mid-shake
		// keeps the first pose to return to.
		if (!_isCameraShaking)
		{
			_isCameraShaking = true;

			originPosition = transform.position;
			originRotation = transform.rotation;
		}
	}
	public bool CameraIsShaking
	{
		get
		{
			return _isCameraShaking;
		}
	}
	public bool CameraHasLargeShake
	{
		get
		{
			return _largeShake;
		}
	}

	public bool CameraHasStartShake
	{
		get
		{
			return _startShake;
		}
	}

	/// <summary>
	/// This keeps `CameraHasStartShake` true for the first `StartShakeTimePeriod` seconds.
	/// </summary>
	IEnumerator StopShakeingOnStart()
	{
		yield return new WaitForSeconds(StartShakeTimePeriod);
		_startShake = false;
	}
}

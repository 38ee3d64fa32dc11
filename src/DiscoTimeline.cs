using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The disco round's timeline, a Slider under Canvas1. A dancer settling on its safe field starts
/// it (LockerCube); it fills over _maxTime seconds, and once full the round's time is up
/// (MaxTimeIsReached): the tiles clear their safe-field marks and can be moved again.
/// </summary>
[RequireComponent(typeof(Slider))]
public class DiscoTimeline : MonoBehaviour
{
	/// <summary>
	/// Seconds of a round.
	/// </summary>
	[SerializeField]
	private float _maxTime = 10f;

	private Slider _slider;
	private float _startTime;
	private bool _isRunning;
	private bool _maxTimeIsReached;
	private bool _resetTimeline;
	private int _resetFrame;

	static DiscoTimeline gInstance = null;
	public static DiscoTimeline Instance
	{
		get
		{
			return gInstance;
		}
	}

	void Awake()
	{
		gInstance = this;
		_slider = GetComponent<Slider>();
	}

	void Update()
	{
		if (_isRunning)
		{
			float time = Time.time - _startTime;
			if (time >= _maxTime)
			{
				time = _maxTime;
				_isRunning = false;
				_maxTimeIsReached = true;
			}
			_slider.value = time / _maxTime;
		}
	}

	void LateUpdate()
	{
		// The reset is seen by every Update of the frame after the start, then it ends.
		if (_resetTimeline && Time.frameCount > _resetFrame)
		{
			_resetTimeline = false;
		}
	}

	/// <summary>
	/// True (re)starts the timeline from empty, false stops it where it is.
	/// </summary>
	public bool StartTimeline
	{
		set
		{
			if (value)
			{
				_startTime = Time.time;
				_maxTimeIsReached = false;
				_resetTimeline = true;
				_resetFrame = Time.frameCount;
				_slider.value = 0f;
			}
			_isRunning = value;
		}
	}

	/// <summary>
	/// True from the end of a run until the timeline starts again.
	/// </summary>
	public bool MaxTimeIsReached
	{
		get { return _maxTimeIsReached; }
	}

	/// <summary>
	/// True while the timeline has just been started again: the last round's marks are cleared.
	/// </summary>
	public bool resetTimeline
	{
		get { return _resetTimeline; }
	}
}

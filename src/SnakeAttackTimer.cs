using UnityEngine;

/// <summary>
/// Countdown to the snake's attack, on the snake's object beside SnakeControl. The first countdown
/// starts when the intro is over: the snake has left its cut-scene path, or the skip button was
/// pressed. When a countdown runs out the snake is released and strikes the field nearest the
/// player. SnakeControl stops it when the snake is released and restarts it for each new pass.
/// </summary>
[RequireComponent(typeof(SnakeControl))]
public class SnakeAttackTimer : MonoBehaviour
{
	/// <summary>
	/// Seconds from the start of a countdown to the snake's release.
	/// </summary>
	[SerializeField]
	private float _attackTime = 10f;

	private SnakeControl _snake;
	private float _startTime;
	private bool _isCounting;
	private bool _timerIsStartedAfterCutscene;
	private bool _elapsedTimeHasReachEnd;

	static SnakeAttackTimer gInstance = null;
	public static SnakeAttackTimer Instance
	{
		get
		{
			return gInstance;
		}
	}

	void Awake()
	{
		gInstance = this;
		_snake = GetComponent<SnakeControl>();
	}

	void Update()
	{
		// Without a cut-scene, or once the snake has left its path, the first countdown starts here.
		if (!_timerIsStartedAfterCutscene && !_snake.ISnakeOnCutscenePath)
		{
			ResetStartCountingTime();
		}

		if (_isCounting && _startTime + _attackTime <= Time.time)
		{
			_isCounting = false;
			_elapsedTimeHasReachEnd = true;
			_snake.ReleaseSnake = true;
		}
	}

	/// <summary>
	/// True once the first countdown has started after the intro.
	/// </summary>
	public bool timerIsStartedAfterCutscene
	{
		get { return _timerIsStartedAfterCutscene; }
	}

	/// <summary>
	/// True from the moment the countdown ran out and released the snake until the next countdown.
	/// </summary>
	public bool ElapsedTimeHasReachEnd
	{
		get { return _elapsedTimeHasReachEnd; }
	}

	/// <summary>
	/// Starts the first countdown now that the intro is over (or skipped).
	/// </summary>
	public void ResetStartCountingTime()
	{
		_timerIsStartedAfterCutscene = true;
		ResetCountDown();
	}

	public void StopCountDown()
	{
		_isCounting = false;
	}

	/// <summary>
	/// Starts a full countdown from now.
	/// </summary>
	public void ResetCountDown()
	{
		_startTime = Time.time;
		_isCounting = true;
		_elapsedTimeHasReachEnd = false;
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The disco round's countdown on the HUD, a Text under Canvas1. HUDNoteControler starts it when
/// the round's notes start; it shows the whole seconds left from _countDownTime down to 0 and then
/// stops.
/// </summary>
[RequireComponent(typeof(Text))]
public class DiscoTimer : MonoBehaviour
{
	/// <summary>
	/// Seconds counted down, one line of notes.
	/// </summary>
	[SerializeField]
	private float _countDownTime = 10f;

	private Text _text;
	private float _timeLeft;
	private bool _isCounting;

	static DiscoTimer gInstance = null;
	public static DiscoTimer Instance
	{
		get
		{
			return gInstance;
		}
	}

	void Awake()
	{
		gInstance = this;
		_text = GetComponent<Text>();
	}

	void Update()
	{
		if (_isCounting)
		{
			_timeLeft -= Time.deltaTime;
			if (_timeLeft <= 0f)
			{
				_timeLeft = 0f;
				_isCounting = false;
			}
			ShowTimeLeft();
		}
	}

	/// <summary>
	/// True starts a full countdown, false stops it where it is.
	/// </summary>
	public bool ActivateCountDown
	{
		set
		{
			if (value)
			{
				_timeLeft = _countDownTime;
				ShowTimeLeft();
			}
			_isCounting = value;
		}
	}

	void ShowTimeLeft()
	{
		_text.text = ((int)System.Math.Ceiling(_timeLeft)).ToString();
	}
}

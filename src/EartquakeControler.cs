using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the earthquake level. It hands itself to the EartquakeOnCube of every tile under the
/// "GameBoard", then, after _firstQuakeDelay and every _timeBetweenQuakes seconds until the level
/// ends, shakes the camera hard and gives some untouched tiles their outcome: destroyed, slid (a rock
/// falls on it) or cracked (it breaks under a player who stays on it). Holds the audio that a tile
/// plays when it kills a player.
/// </summary>
public class EartquakeControler : MonoBehaviour
{
	[SerializeField]
	private RandomAudioScript _earthAudio;

	[SerializeField]
	private float _firstQuakeDelay = 10f;

	[SerializeField]
	private float _timeBetweenQuakes = 20f;

	/// <summary>
	/// Tiles given each outcome by one quake.
	/// </summary>
	[SerializeField]
	private int _destroyedFieldsPerQuake = 1, _slidedFieldsPerQuake = 1, _crackedFieldsPerQuake = 2;

	private List<EartquakeOnCube> _untouchedFields = new List<EartquakeOnCube>();
	private GameControler gc;

	public RandomAudioScript EarthAudio
	{
		get { return _earthAudio; }
	}

	void Awake()
	{
		gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();

		// Every tile needs the controller before its first Update or trigger.
		foreach (EartquakeOnCube field in GameObject.FindGameObjectWithTag("GameBoard").GetComponentsInChildren<EartquakeOnCube>())
		{
			field.SetEnv(gameObject);
			_untouchedFields.Add(field);
		}
	}

	void Start()
	{
		StartCoroutine(Quakes());
	}

	IEnumerator Quakes()
	{
		yield return new WaitForSeconds(_firstQuakeDelay);
		while (!gc.HasLevelEnded)
		{
			Camera.main.GetComponent<ShakeCamera>().LargeShake();

			for (int i = 0; i < _destroyedFieldsPerQuake && _untouchedFields.Count > 0; i++)
			{
				TakeRandomField().IsDestroiedField = true;
			}
			for (int i = 0; i < _slidedFieldsPerQuake && _untouchedFields.Count > 0; i++)
			{
				TakeRandomField().IsSlidedField = true;
			}
			for (int i = 0; i < _crackedFieldsPerQuake && _untouchedFields.Count > 0; i++)
			{
				TakeRandomField().IsCrackedField = true;
			}

			yield return new WaitForSeconds(_timeBetweenQuakes);
		}
	}

	/// <summary>
	/// A tile that no quake has touched yet, taken off that list.
	/// </summary>
	EartquakeOnCube TakeRandomField()
	{
		EartquakeOnCube field = _untouchedFields[Random.Range(0, _untouchedFields.Count)];
		_untouchedFields.Remove(field);
		return field;
	}
}

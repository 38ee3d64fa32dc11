using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the disco level from the board object whose children are the disco tiles (DiscoField). It
/// marks a safe field (a step) for each dancer; once a dancer has settled on its own step
/// (LockerCube sets PrepareForShuffle) it shuffles the board: the notes, lights and countdown
/// start, the free tiles are released and flicker, then some are locked, new steps are marked
/// for the next round and the settled step turns active. Player input waits while a dancer
/// settles and while the board shuffles. Holds the level's lights for HUDNoteControler.
/// </summary>
public class DiscoControler : MonoBehaviour
{
	public Light MainLight;
	public Light FloorLight;
	/// <summary>
	/// The show lights, each with a DiscoLight.
	/// </summary>
	public GameObject[] DiscoLights;
	/// <summary>
	/// The goal tile; it is never locked nor made a step.
	/// </summary>
	public Transform _metaField;

	/// <summary>
	/// One step is marked for each entry every round.
	/// </summary>
	[SerializeField]
	private DiscoField.Player[] _dancers = { DiscoField.Player.Papageno, DiscoField.Player.Pamina };

	[SerializeField]
	private int _lockedFieldsAfterShuffle = 3;

	/// <summary>
	/// Seconds the released tiles flicker before the new ones are locked.
	/// </summary>
	[SerializeField]
	private float _shuffleTime = 1f;

	private bool _canPlayerMove = true;
	private bool _prepareForShuffle;
	private Transform _playerSafeFieldObject;
	private Transform _playerSteppedOnSafeField;
	private DiscoField[] _fields;

	static DiscoControler gInstance = null;
	/// <summary>
	/// The tiles read it in their OnEnable, which may run before this Awake, so it is looked up when
	/// not set yet; null in a level without disco.
	/// </summary>
	public static DiscoControler Instance
	{
		get
		{
			if (gInstance == null)
			{
				gInstance = FindObjectOfType<DiscoControler>();
			}
			return gInstance;
		}
	}

	void Awake()
	{
		gInstance = this;
	}

	void Start()
	{
		_fields = GetComponentsInChildren<DiscoField>();
		MarkSafeFields();
	}

	/// <summary>
	/// False while a dancer settles on its step and while the board shuffles; ClickDetector takes no
	/// clicks then.
	/// </summary>
	public bool CanPlayerMove
	{
		get { return _canPlayerMove; }
		set { _canPlayerMove = value; }
	}

	/// <summary>
	/// Setting true starts the shuffle, which sets it back to false when done.
	/// </summary>
	public bool PrepareForShuffle
	{
		get { return _prepareForShuffle; }
		set
		{
			_prepareForShuffle = value;
			if (value)
			{
				StartCoroutine(Shuffle());
			}
		}
	}

	/// <summary>
	/// The step a dancer settled on last.
	/// </summary>
	public Transform PlayerSafeFieldObject
	{
		set { _playerSafeFieldObject = value; }
	}

	/// <summary>
	/// The dancer that settled on it.
	/// </summary>
	public Transform PlayerSteppedOnSafeField
	{
		set { _playerSteppedOnSafeField = value; }
	}

	IEnumerator Shuffle()
	{
		_canPlayerMove = false;
		GameObject.FindGameObjectWithTag("Canvas1").GetComponentInChildren<HUDNoteControler>().StartTimeActions = true;

		List<DiscoField> free = FreeFields();
		// Released tiles show the locked look and drop it after a random moment each: the flicker.
		foreach (DiscoField field in free)
		{
			field.ReleaseForShuffle();
			field.IsShuffle = true;
		}

		yield return new WaitForSeconds(_shuffleTime);

		free = FreeFields();
		for (int i = 0; i < _lockedFieldsAfterShuffle && free.Count > 0; i++)
		{
			DiscoField field = free[Random.Range(0, free.Count)];
			free.Remove(field);
			field.LockAfterShuffle();
		}

		MarkSafeFields();

		_prepareForShuffle = false;
		_canPlayerMove = true;

		// The step the dancer settled on turns to the active look for the round: it is no step to
		// claim again, and the next settle (or the end of the time) clears it.
		_playerSafeFieldObject.GetComponent<DiscoField>().IsStep = false;
	}

	/// <summary>
	/// Marks a walkable free tile as the step of each dancer.
	/// </summary>
	void MarkSafeFields()
	{
		List<DiscoField> free = FreeFields();
		foreach (DiscoField.Player dancer in _dancers)
		{
			List<DiscoField> walkable = free.FindAll(f => f.IsWalkable);
			if (walkable.Count == 0)
			{
				return;
			}
			DiscoField field = walkable[Random.Range(0, walkable.Count)];
			free.Remove(field);
			field.PlayerNameField = dancer;
			field.IsStep = true;
		}
	}

	/// <summary>
	/// Tiles that the shuffle may change: not static, not the goal, not a step, not the step a
	/// dancer settled on and with nobody standing on them.
	/// </summary>
	List<DiscoField> FreeFields()
	{
		List<DiscoField> free = new List<DiscoField>();
		foreach (DiscoField field in _fields)
		{
			if (field.GetComponent<swipeBox>().isDiscoStaticField || field.IsMetaField || field.IsStep || field.IsCurrentActiveStep)
				continue;
			if (field.transform == _playerSafeFieldObject || field.GetComponent<LockerCube>().IsPlayerStandsOnMe)
				continue;
			free.Add(field);
		}
		return free;
	}
}

using UnityEngine;
using System.Collections;
using Apex.Steering;
using Apex.Steering.Components;

/// <summary>
/// A guard's patrol, on the guard (Monostatos) beside his MonostatosControllerScript and path
/// steering. He walks to the blocks of his route in turn, back to the first after the last, and
/// waits on each; a block slid away is followed where it now lies. A character that is visible for
/// patrollers and comes within _catchDistance is seen: the guard stops and plays his catch. Caged,
/// he stops; freed, he takes up his route again.
/// </summary>
public class PatrolCharacterControler : MonoBehaviour
{
	/// <summary>
	/// A guard's route over the board's blocks.
	/// </summary>
	[System.Serializable]
	public class PatrolRoute
	{
		/// <summary>
		/// The blocks walked to in turn.
		/// </summary>
		public swipeBox[] Blocks = new swipeBox[0];

		/// <summary>
		/// Seconds waited on each block.
		/// </summary>
		public float WaitTime = 1f;

		/// <summary>
		/// The block the guard stands on; LockerCube sets it when he steps onto one.
		/// </summary>
		public swipeBox SwipeBox { get; set; }
	}

	[SerializeField]
	private PatrolRoute _patrol = new PatrolRoute();

	[SerializeField]
	private float _catchDistance = 2f;

	private SteerForPathComponent _path;
	private PlayerControllerScript[] _characters;
	private int _currentBlock;
	private bool _isCaged;
	private bool _hasCaught;

	public PatrolRoute Patrol
	{
		get { return _patrol; }
	}

	void Awake()
	{
		_path = GetComponent<SteerForPathComponent>();
	}

	/// <summary>
	/// The characters are on the board from the level's start and stay there, so they are gathered
	/// once.
	/// </summary>
	void Start()
	{
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		_characters = new PlayerControllerScript[players.Length];
		for (int i = 0; i < players.Length; i++)
			_characters[i] = players[i].GetComponent<PlayerControllerScript>();

		StartCoroutine(PatrolRoutine());
	}

	void Update()
	{
		if (_isCaged || _hasCaught)
			return;

		foreach (PlayerControllerScript character in _characters)
		{
			if (character.visibleForPatrollers && character.IsAlive && Vector3.Distance(transform.position, character.transform.position) < _catchDistance)
			{
				Catch();
				return;
			}
		}
	}

	IEnumerator PatrolRoutine()
	{
		while (_patrol.Blocks.Length > 0)
		{
			swipeBox block = _patrol.Blocks[_currentBlock];
			// Ordered again every second, so a block slid by the player is followed.
			while (_patrol.SwipeBox != block)
			{
				_path.MoveTo(block.transform.position);
				yield return new WaitForSeconds(1f);
			}
			yield return new WaitForSeconds(_patrol.WaitTime);
			_currentBlock = (_currentBlock + 1) % _patrol.Blocks.Length;
		}
	}

	void Catch()
	{
		_hasCaught = true;
		StopAllCoroutines();
		GetComponent<SteerableUnitComponent>().Stop();
		GetComponent<MonostatosAnimationScript>().PlayerVisible();
	}

	/// <summary>
	/// Stops the patrol while the guard is in a cage.
	/// </summary>
	public void CloseInCage()
	{
		_isCaged = true;
		StopAllCoroutines();
		GetComponent<SteerableUnitComponent>().Stop();
	}

	/// <summary>
	/// The patrol goes on from the block it was heading for, delay seconds after the cage opens.
	/// </summary>
	public void FreeFromCage(float delay)
	{
		StartCoroutine(Free(delay));
	}

	IEnumerator Free(float delay)
	{
		yield return new WaitForSeconds(delay);
		// A guard that was not caged is on his route already.
		if (_isCaged)
		{
			_isCaged = false;
			StartCoroutine(PatrolRoutine());
		}
	}
}

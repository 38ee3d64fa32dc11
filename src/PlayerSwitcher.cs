using UnityEngine;
using System;

/// <summary>
/// Sits on each playable character's root (tag "Player"). Gives the character its id and its unit
/// slot in PublicStatics, and raises OnPlayerClicked when the character is tapped (ButtonState then
/// asks GameControler to switch).
/// </summary>
public class PlayerSwitcher : MonoBehaviour
{
	public static event Action<int> OnPlayerClicked;

	/// <summary>
	/// 0 Tamino, 1 Papageno, 2 Pamina.
	/// </summary>
	public int _myID;

	/// <summary>
	/// Set on the character selected when the level starts.
	/// </summary>
	public bool IsFirst;

	/// <summary>
	/// Drives the character's look: Activate while selected, Deactivate while not, Fadeout on death.
	/// </summary>
	public Animator SwitchAnimation;

	[NonSerialized]
	public int UnitQueue;

	/// <summary>
	/// Slots follow the ids of the characters on the board, so with Papageno and Pamina, Papageno
	/// is unit 0 whoever starts.
	/// </summary>
	void Awake()
	{
		UnitQueue = 0;
		foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
		{
			PlayerSwitcher other = player.GetComponent<PlayerSwitcher>();
			if (other != null && other._myID < _myID)
				UnitQueue++;
		}
		PublicStatics._UnitsTab[_myID] = UnitQueue;

		if (IsFirst)
		{
			PublicStatics.FirstId = _myID;
			PublicStatics.unit = UnitQueue;
		}
	}

	void Start()
	{
		if (IsFirst)
			GameControler.Instance.SwitchPlayer(_myID);
	}

	/// <summary>
	/// The root holds the Rigidbody, so a tap on any of the character's colliders arrives here.
	/// </summary>
	void OnMouseDown()
	{
		if (OnPlayerClicked != null)
			OnPlayerClicked(_myID);
	}
}

using UnityEngine;

/// <summary>
/// The trigger at the level's finish, under the goal object. Players may leave the level while one
/// stands in it, unless the goal's field is cracked (earthquake level); on the disco level only once
/// the safe field next to the goal has been stepped on.
/// </summary>
public class FinishCollider : MonoBehaviour
{
	public static FinishCollider Instance;

	[System.NonSerialized]
	public bool _mateFieldIsCracked;
	[System.NonSerialized]
	public bool _mateFieldIsDiscoSafeField;

	int _playersAtFinish;

	public static bool CanLeaveLevel
	{
		get
		{
			return Instance != null && Instance._playersAtFinish > 0 && !Instance._mateFieldIsCracked
				&& (DiscoControler.Instance == null || Instance._mateFieldIsDiscoSafeField);
		}
	}

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// A player is counted by its foot sensor, the collider named "Czujka".
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.name == "Czujka")
			_playersAtFinish++;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.name == "Czujka" && _playersAtFinish > 0)
			_playersAtFinish--;
	}
}

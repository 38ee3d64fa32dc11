using UnityEngine;

/// <summary>
/// The level's exit door (layer 16). ClickDetector marks when the player taps it; the snake level
/// ends once it is tapped and a player stands at the finish.
/// </summary>
public class LevelComplete : MonoBehaviour
{
	static LevelComplete _instance;

	/// <summary>
	/// Null on a level without an exit door. Looked up on first use, since SnakeControl asks in its
	/// own Awake.
	/// </summary>
	public static LevelComplete Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<LevelComplete>();
			}
			return _instance;
		}
	}

	public bool ExitDoorClicked;
}

/// <summary>
/// Flags shared across scripts and scenes, and the registry of the playable characters: each
/// character's id (PlayerSwitcher._myID: 0 Tamino, 1 Papageno, 2 Pamina) maps to its unit slot.
/// </summary>
public static class PublicStatics
{
	/// <summary>
	/// True while a block, a rotating piece or the camera is dragged.
	/// </summary>
	public static bool drag;
	public static bool isPaused;
	public static bool isiPhone;
	/// <summary>
	/// Number of the last level played, as MapsPoints.levelNo counts.
	/// </summary>
	public static int lastPlayedLvl;
	public static bool matteSceneisPlaying;
	public static bool pinching;
	public static bool rotatingSwipe;
	public static bool usingLadder;
	public static bool usingLift;
	public static bool someoneIsPortalling;
	public static bool isRigid;
	public static bool ApexOff;
	public static bool introCutsceneAlreadyPlayed;
	public static bool snakeCutsceneAlreadyPlayed;
	public static bool cityCutsceneAlreadyPlayed;

	/// <summary>
	/// Slot of the selected character.
	/// </summary>
	public static int unit;
	/// <summary>
	/// Slot of each character by id; 99 means the character is not on the board.
	/// </summary>
	public static int[] _UnitsTab = { 99, 99, 99 };
	/// <summary>
	/// Id of the character selected when the level starts.
	/// </summary>
	public static int FirstId;

	public static void UnRegisterUnit(int queueNr)
	{
		_UnitsTab[queueNr] = 99;
	}
}

using UnityEngine;

/// <summary>
/// The container of the board's blocks: the size of a block in world units and of the board in
/// blocks, for the ladders and lifts that measure heights on it.
/// </summary>
public class GameBoardScript : MonoBehaviour
{
	public float boxSize = 2f;
	public int boardSize = 6;
}

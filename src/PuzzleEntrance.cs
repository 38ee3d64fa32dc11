using UnityEngine;

/// <summary>
/// Sits under the root of a clickable puzzle entrance (layer 20). Entering moves the camera into
/// the puzzle level with the chosen camera animation and loads that level (OrbitToNextLevel).
/// </summary>
public class PuzzleEntrance : MonoBehaviour
{
	[SerializeField, Tooltip("Build index of the puzzle level")]
	int _puzzleLevel;

	[SerializeField]
	OrbitToNextLevel.PuzzleCameraAnimation _cameraAnimation = OrbitToNextLevel.PuzzleCameraAnimation.LEFT;

	public void EnterPuzzle()
	{
		OrbitToNextLevel.IsPuzzleLevel = true;
		OrbitToNextLevel.PuzzleLevelToLoad = _puzzleLevel;
		OrbitToNextLevel.puzzleAnimationDirection = _cameraAnimation;
		OrbitToNextLevel.OrbitLevel = true;
	}
}

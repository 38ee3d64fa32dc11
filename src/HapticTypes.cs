/// <summary>
/// Names for HapticsManager effect numbers.
/// </summary>
public enum HapticTypes
{
	// The effect the snake's strike plays when it destroys a field.
	CubeDestroy = 75
}

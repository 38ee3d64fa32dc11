// Engine stand-in (not Unity): Handheld.PlayFullScreenMovie (logs the movie and returns) and its two mode enums.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { CancelOnInput = 2 }
	public enum FullScreenMovieScalingMode { AspectFit = 1 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie(" + path + ", " + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}
}

// Engine stand-in (not Unity): Random, over one System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		public static float value { get { return (float)s_Rng.NextDouble(); } }
		// A random point inside (or on) the sphere of radius 1.
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
		// Both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * (float)s_Rng.NextDouble(); }
		// max is exclusive; min when max <= min.
		public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
	}
}

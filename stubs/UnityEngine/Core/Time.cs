// Engine stand-in (not Unity): Time, advanced by the frame loop (simulated time, not the wall clock).
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_FixedTime, s_Realtime, s_LevelLoadTime;
		internal static float s_DeltaTime, s_TimeScale = 1f, s_FixedDeltaTime = 0.02f;
		internal static int s_FrameCount;
		internal static bool s_InFixed;

		public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
		public static float deltaTime { get { return s_InFixed ? s_FixedDeltaTime : s_DeltaTime; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Reset()
		{
			s_Time = s_FixedTime = s_Realtime = s_LevelLoadTime = 0;
			s_DeltaTime = 0f; s_TimeScale = 1f; s_FixedDeltaTime = 0.02f;
			s_FrameCount = 0; s_InFixed = false;
		}
	}
}

// Stand-in for UnityEngine.Time (the Unity engine can't be had here): time moves by a fixed step each frame
// (no wall clock), so runs repeat. deltaTime = step * timeScale; EngineLoop advances it after each frame.
namespace UnityEngine
{
	public static class Time
	{
		// length of one frame in unscaled seconds (the host or a test may change it)
		public static float frameStep = 1f / 60f;

		static float s_TimeScale = 1f;
		internal static float s_Time, s_UnscaledTime, s_LevelLoadTime;
		internal static int s_FrameCount;

		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
		public static float deltaTime { get { return frameStep * s_TimeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return s_Time; } }
		public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Advance()
		{
			s_Time += deltaTime;
			s_UnscaledTime += frameStep;
			s_FrameCount++;
		}

		internal static void Reset()
		{
			s_Time = s_UnscaledTime = s_LevelLoadTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			frameStep = 1f / 60f;
			fixedDeltaTime = 0.02f;
		}
	}
}

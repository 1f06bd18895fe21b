// Stand-in for the engine: Time (follows the simulated clock of EngineLoop).
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_Realtime;
		internal static float s_LevelLoadTime;
		internal static int s_FrameCount;
		internal static bool s_InFixedStep;
		private static float s_TimeScale = 1f;

		public static float time
		{
			get { return s_Time; }
		}

		public static float deltaTime
		{
			get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
		}

		public static float smoothDeltaTime
		{
			// Unsmoothed in this stub; Unity smooths deltaTime over recent frames.
			get { return deltaTime; }
		}

		public static float fixedDeltaTime
		{
			// Read-only here; Unity's fixedDeltaTime can be set.
			get { return EngineLoop.FrameStep; }
		}

		public static float realtimeSinceStartup
		{
			get { return s_Realtime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return s_Time - s_LevelLoadTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}
	}
}

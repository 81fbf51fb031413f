// Stand-in for UnityEngine.Time (Unity 4 API): frame time advanced by Engine.Step; inside FixedUpdate deltaTime is the fixed step, as in Unity.
namespace UnityEngine
{
	public static class Time
	{
		static float s_time, s_deltaTime, s_unscaledDeltaTime, s_realtime;
		internal static float s_fixedTime;
		internal static bool s_inFixedUpdate;
		static int s_frameCount;

		public static float time { get { return s_inFixedUpdate ? s_fixedTime : s_time; } }
		public static float deltaTime { get { return s_inFixedUpdate ? fixedDeltaTime : s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float fixedDeltaTime { get; set; }
		public static float timeScale { get; set; }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static int frameCount { get { return s_frameCount; } }

		static Time() { Reset(); }

		internal static void BeginFrame(float dt)
		{
			s_frameCount++;
			s_unscaledDeltaTime = dt;
			s_deltaTime = dt * timeScale;
			s_time += s_deltaTime;
			s_realtime += dt;
		}

		internal static void Reset()
		{
			s_time = s_deltaTime = s_unscaledDeltaTime = s_realtime = s_fixedTime = 0f;
			s_frameCount = 0;
			s_inFixedUpdate = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}

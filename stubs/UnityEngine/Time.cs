// Part of a plain stand-in for the Unity engine's API, written for this build: Time, advanced by Host's frame loop.
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;
		internal static float s_LevelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * s_TimeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = s_LevelLoadTime = 0f;
			s_TimeScale = 1f; frameCount = 0;
		}
	}
}

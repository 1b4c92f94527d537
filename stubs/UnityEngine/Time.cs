// Stand-in for UnityEngine.Time: simulated time that EngineHost.Step advances by one frame at a time. Scaled time
// (time, deltaTime, timeSinceLevelLoad) stands still while timeScale is 0; realtimeSinceStartup does not.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Advance(float frame)
		{
			deltaTime = frame * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += frame;
		}

		internal static void Reset()
		{
			time = deltaTime = timeSinceLevelLoad = realtimeSinceStartup = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}

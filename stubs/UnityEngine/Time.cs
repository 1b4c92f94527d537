using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; set; }
		public static float fixedDeltaTime { get; set; }
		public static float time { get; set; }
		public static float timeScale { get; set; }
		public static float timeSinceLevelLoad { get; set; }
		public static float realtimeSinceStartup { get; set; }
	}
}

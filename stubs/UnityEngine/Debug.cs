using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { throw new System.NotImplementedException(); }
		public static void LogError(object message) { throw new System.NotImplementedException(); }
		public static void LogWarning(object message) { throw new System.NotImplementedException(); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { throw new System.NotImplementedException(); }
	}
}

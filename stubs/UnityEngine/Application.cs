using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(string name) { throw new System.NotImplementedException(); }
		public static void Quit() { throw new System.NotImplementedException(); }
		public static void RegisterLogCallback(LogCallback handler) { throw new System.NotImplementedException(); }
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
	}
}

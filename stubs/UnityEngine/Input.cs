using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKeyDown(string name) { throw new System.NotImplementedException(); }
		public static bool GetKey(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKey(string name) { throw new System.NotImplementedException(); }
		public static float GetAxis(string axisName) { throw new System.NotImplementedException(); }
		public static string[] GetJoystickNames() { throw new System.NotImplementedException(); }
	}
}

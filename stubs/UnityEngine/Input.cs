// Stand-in for UnityEngine.Input: keys and buttons that the host raised (EngineHost.KeyDown) are down, and held, for
// the one frame that follows; axes and joystick names are what the host set.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		I = 105,
		J = 106,
	}

	public static class Input
	{
		internal static readonly HashSet<string> s_raised = new HashSet<string>();
		internal static readonly HashSet<string> s_down = new HashSet<string>();
		internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		internal static string[] s_joysticks = new string[0];

		// Unity's key names: "escape", "i", "joystick 1 button 0".
		internal static string Name(KeyCode key) { return key.ToString().ToLowerInvariant(); }

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(Name(key)); }
		public static bool GetKeyDown(string name) { return s_down.Contains(name.ToLowerInvariant()); }
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
		public static bool GetKey(string name) { return GetKeyDown(name); }

		public static float GetAxis(string axisName)
		{
			float value;
			return s_axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static string[] GetJoystickNames() { return (string[])s_joysticks.Clone(); }
	}
}

// Stand-in for UnityEngine.Debug: each message is one line on the host's log (the console by default: "Log: ...",
// "Warning: ...", "Error: ...") and goes to the handler registered with Application.RegisterLogCallback. Lines drawn
// for the editor are not drawn.
namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Warning,
		Log,
		Exception,
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, "Log: ", Text(message), ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, "Warning: ", Text(message), ""); }
		public static void LogError(object message) { Write(LogType.Error, "Error: ", Text(message), ""); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		internal static void Write(LogType type, string prefix, string text, string stackTrace)
		{
			if (EngineHost.LogHandler != null)
			{
				EngineHost.LogHandler(prefix + text);
			}
			if (Application.s_logCallback != null)
			{
				Application.s_logCallback(text, stackTrace, type);
			}
		}
	}
}

// Stand-in for UnityEngine.Application: LoadLevel queues a scene load that EngineHost performs at the end of the frame
// (through the builder the host registered for that name); Quit raises EngineHost.QuitRequested.
namespace UnityEngine
{
	public static class Application
	{
		internal static System.Action<string, string, LogType> s_logCallback;
		internal static string s_levelToLoad;

		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { s_levelToLoad = name; }
		public static void Quit() { EngineHost.QuitRequested = true; }
		public static void RegisterLogCallback(System.Action<string, string, LogType> handler) { s_logCallback = handler; }
	}
}

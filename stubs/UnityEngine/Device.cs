// Stand-ins for what Unity reads off the device and draws directly: Android's Java bridge (no Java here: calls give
// default values), SystemInfo (a generic Android handset, no NVIDIA Tegra), quality and render settings that keep what is
// set, and immediate-mode GUI and Gizmos, which draw nothing.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return 2048; } }
		public static string processorType { get { return "ARMv7 VFPv3 NEON"; } }
		public static int processorCount { get { return 4; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static string npotSupport { get { return "Full"; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsMemorySize { get { return 256; } }
		public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVendor { get { return "Generic"; } }
		public static string graphicsDeviceName { get { return "Generic GPU"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static string deviceType { get { return "Handheld"; } }
		public static string deviceName { get { return "Android"; } }
		public static string deviceModel { get { return "Generic Android"; } }
	}

	public static class QualitySettings
	{
		static int s_level;

		public static float shadowDistance;
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { s_level = index; }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public struct Rect
	{
		public Rect(float left, float top, float width, float height) : this()
		{
			x = left;
			y = top;
			this.width = width;
			this.height = height;
		}

		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public static class GUI
	{
		public static Color color;
		public static void Label(Rect position, string text) { }
		/// <summary>
		/// Never reports a click, so code guarded by a GUI.Button never runs; in Unity the call
		/// returns true on the frame the button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static void Box(Rect position, string text) { }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}

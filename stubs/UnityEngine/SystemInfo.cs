using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static int systemMemorySize { get; set; }
		public static string processorType { get; set; }
		public static int processorCount { get; set; }
		public static string operatingSystem { get; set; }
		public static NPOTSupport npotSupport { get; set; }
		public static int graphicsShaderLevel { get; set; }
		public static int graphicsPixelFillrate { get; set; }
		public static int graphicsMemorySize { get; set; }
		public static string graphicsDeviceVersion { get; set; }
		public static int graphicsDeviceVendorID { get; set; }
		public static string graphicsDeviceVendor { get; set; }
		public static string graphicsDeviceName { get; set; }
		public static int graphicsDeviceID { get; set; }
		public static DeviceType deviceType { get; set; }
		public static string deviceName { get; set; }
		public static string deviceModel { get; set; }
	}
}

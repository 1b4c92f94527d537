using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class QualitySettings
	{
		public static float shadowDistance { get; set; }
		public static int GetQualityLevel() { throw new System.NotImplementedException(); }
		public static void SetQualityLevel(int index) { throw new System.NotImplementedException(); }
	}
}

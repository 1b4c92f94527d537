using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}
}

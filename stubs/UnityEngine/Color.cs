using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float r, float g, float b, float a) { }
		public Color(float r, float g, float b) { }
		public static Color white { get; set; }
		public static Color black { get; set; }
		public static Color green { get; set; }
		public static Color blue { get; set; }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color32
	{
		public Color32(byte r, byte g, byte b, byte a) { }
		public static Color32 Lerp(Color32 a, Color32 b, float t) { throw new System.NotImplementedException(); }
		public static implicit operator Color(Color32 c) { throw new System.NotImplementedException(); }
		public static implicit operator Color32(Color c) { throw new System.NotImplementedException(); }
	}
}

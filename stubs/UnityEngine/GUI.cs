using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static Color color { get; set; }
		public static void Label(Rect position, string text) { throw new System.NotImplementedException(); }
		public static bool Button(Rect position, string text) { throw new System.NotImplementedException(); }
		public static void Box(Rect position, string text) { throw new System.NotImplementedException(); }
		public static void BeginGroup(Rect position) { throw new System.NotImplementedException(); }
		public static void EndGroup() { throw new System.NotImplementedException(); }
	}
}

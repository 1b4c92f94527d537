using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { throw new System.NotImplementedException(); }
		public static void DrawIcon(Vector3 center, string name) { throw new System.NotImplementedException(); }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Epsilon = float.Epsilon;
		public static int CeilToInt(float f) { throw new System.NotImplementedException(); }
		public static int FloorToInt(float f) { throw new System.NotImplementedException(); }
		public static int RoundToInt(float f) { throw new System.NotImplementedException(); }
		public static float Ceil(float f) { throw new System.NotImplementedException(); }
		public static float Floor(float f) { throw new System.NotImplementedException(); }
		public static float Clamp(float value, float min, float max) { throw new System.NotImplementedException(); }
		public static int Clamp(int value, int min, int max) { throw new System.NotImplementedException(); }
		public static float Sqrt(float f) { throw new System.NotImplementedException(); }
		public static float Abs(float f) { throw new System.NotImplementedException(); }
		public static int Max(int a, int b) { throw new System.NotImplementedException(); }
		public static float Lerp(float from, float to, float t) { throw new System.NotImplementedException(); }
		public static float Sin(float f) { throw new System.NotImplementedException(); }
		public static float Cos(float f) { throw new System.NotImplementedException(); }
		public static float Atan2(float y, float x) { throw new System.NotImplementedException(); }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float x, float y) { }
		public static float Distance(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
		public static implicit operator Vector3(Vector2 v) { throw new System.NotImplementedException(); }
	}
}

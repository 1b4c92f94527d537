using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) { }
		public static Vector3 zero { get; set; }
		public static Vector3 one { get; set; }
		public static Vector3 up { get; set; }
		public static Vector3 left { get; set; }
		public Vector3 normalized { get { throw new System.NotImplementedException(); } }
		public float magnitude { get; set; }
		public float sqrMagnitude { get; set; }
		public void Normalize() { throw new System.NotImplementedException(); }
		public static float Distance(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 Lerp(Vector3 from, Vector3 to, float t) { throw new System.NotImplementedException(); }
		public static Vector3 ClampMagnitude(Vector3 vector, float maxLength) { throw new System.NotImplementedException(); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator -(Vector3 a) { throw new System.NotImplementedException(); }
		public static Vector3 operator *(Vector3 a, float d) { throw new System.NotImplementedException(); }
		public static Vector3 operator *(float d, Vector3 a) { throw new System.NotImplementedException(); }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;
		public Quaternion(float x, float y, float z, float w) { }
		public static Quaternion identity { get; set; }
		public Vector3 eulerAngles { get; set; }
		public static Quaternion Euler(float x, float y, float z) { throw new System.NotImplementedException(); }
		public static Quaternion LookRotation(Vector3 forward) { throw new System.NotImplementedException(); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) { throw new System.NotImplementedException(); }
		public static Quaternion Slerp(Quaternion from, Quaternion to, float t) { throw new System.NotImplementedException(); }
		public static float Angle(Quaternion a, Quaternion b) { throw new System.NotImplementedException(); }
	}
}

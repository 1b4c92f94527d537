using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public static Camera main { get; set; }
		public float orthographicSize { get; set; }
		public Ray ScreenPointToRay(Vector3 position) { throw new System.NotImplementedException(); }
		public Vector3 WorldToViewportPoint(Vector3 position) { throw new System.NotImplementedException(); }
		public Vector3 ViewportToWorldPoint(Vector3 position) { throw new System.NotImplementedException(); }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float left, float top, float width, float height) { }
		public float y { get; set; }
		public float height { get; set; }
		public bool Contains(Vector2 point) { throw new System.NotImplementedException(); }
	}
}

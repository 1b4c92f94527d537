using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs) { throw new System.NotImplementedException(); }
	}
}

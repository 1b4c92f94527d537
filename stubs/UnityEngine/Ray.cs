using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { }
	}
}

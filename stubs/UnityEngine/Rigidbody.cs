using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		public void AddForce(Vector3 force) { throw new System.NotImplementedException(); }
	}
}

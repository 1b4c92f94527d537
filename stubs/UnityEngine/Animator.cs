using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { throw new System.NotImplementedException(); }
	}
}

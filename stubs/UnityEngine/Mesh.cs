using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public int subMeshCount { get; set; }
	}
}

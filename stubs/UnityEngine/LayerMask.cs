using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public static implicit operator int(LayerMask mask) { throw new System.NotImplementedException(); }
		public static implicit operator LayerMask(int intVal) { throw new System.NotImplementedException(); }
		public static int NameToLayer(string layerName) { throw new System.NotImplementedException(); }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public Color color { get; set; }
		public float intensity { get; set; }
	}
}

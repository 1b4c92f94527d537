using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		public float speed { get; set; }
		public int layer { get; set; }
	}
}

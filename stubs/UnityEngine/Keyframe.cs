using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value, float inTangent, float outTangent) { }
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationCurve
	{
		public AnimationCurve(params Keyframe[] keys) { }
		public Keyframe[] keys { get; set; }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { throw new System.NotImplementedException(); }
		public int AddKey(Keyframe key) { throw new System.NotImplementedException(); }
	}
}

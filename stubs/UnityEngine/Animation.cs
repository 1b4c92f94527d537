using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, System.Collections.IEnumerable
	{
		public WrapMode wrapMode { get; set; }
		public bool Play() { throw new System.NotImplementedException(); }
		public void CrossFade(string animation, float fadeLength) { throw new System.NotImplementedException(); }
		public void Stop() { throw new System.NotImplementedException(); }
		public AnimationState this[string name] { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public IEnumerator GetEnumerator() { throw new System.NotImplementedException(); }
	}
}

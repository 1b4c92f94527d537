using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class ActionExtensions
	{
		public static void fire(this Action handler) { throw new System.NotImplementedException(); }
		public static void fire<T>(this Action<T> handler, T param) { throw new System.NotImplementedException(); }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		public static implicit operator bool(Object o) { throw new System.NotImplementedException(); }
		public static bool operator ==(Object a, Object b) { throw new System.NotImplementedException(); }
		public static bool operator !=(Object a, Object b) { throw new System.NotImplementedException(); }
		public static void Destroy(Object obj) { throw new System.NotImplementedException(); }
		public static void Destroy(Object obj, float t) { throw new System.NotImplementedException(); }
		public static void DontDestroyOnLoad(Object target) { throw new System.NotImplementedException(); }
		public static Object Instantiate(Object original) { throw new System.NotImplementedException(); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { throw new System.NotImplementedException(); }
		public static Object FindObjectOfType(Type type) { throw new System.NotImplementedException(); }
		public static Object[] FindObjectsOfType(Type type) { throw new System.NotImplementedException(); }
		public static T FindObjectOfType<T>() where T : Object { throw new System.NotImplementedException(); }
	}
}

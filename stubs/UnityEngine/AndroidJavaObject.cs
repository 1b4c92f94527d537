using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public T Call<T>(string methodName, params object[] args) { throw new System.NotImplementedException(); }
		public T GetStatic<T>(string fieldName) { throw new System.NotImplementedException(); }
		public T CallStatic<T>(string methodName, params object[] args) { throw new System.NotImplementedException(); }
		public void CallStatic(string methodName, params object[] args) { throw new System.NotImplementedException(); }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LitJson
{
	public class JsonMapper
	{
		public static string ToJson(object obj) { throw new System.NotImplementedException(); }
	}
}

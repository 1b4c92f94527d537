using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; }
		public void SetColor(string propertyName, Color color) { throw new System.NotImplementedException(); }
		public void SetVector(string propertyName, Vector4 vector) { throw new System.NotImplementedException(); }
	}
}

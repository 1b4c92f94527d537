using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; }
		public Material material { get; set; }
		public Material[] sharedMaterials { get; set; }
	}
}

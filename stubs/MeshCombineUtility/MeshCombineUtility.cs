using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips) { throw new System.NotImplementedException(); }
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}
}

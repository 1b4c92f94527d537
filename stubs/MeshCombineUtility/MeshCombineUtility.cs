// Stand-in for Unity Standard Assets' MeshCombineUtility: Combine makes one new mesh out of the given mesh parts. The
// engine's meshes hold no geometry, so the combined mesh is one submesh named after the number of parts it took in.
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		int parts = 0;
		foreach (MeshInstance combine in combines)
		{
			if (combine.mesh != null)
			{
				parts++;
			}
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined mesh (" + parts + " parts)";
		mesh.subMeshCount = 1;
		return mesh;
	}
}

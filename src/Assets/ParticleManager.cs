/*
 * Creates named effect GameObjects: construction dust that is removed after three seconds, and
 * damage effects attached to buildings.
 */
using UnityEngine;

public static class ParticleManager
{
	public static void CreateConstructionDust(Vector3 p_position)
	{
		GameObject dust = new GameObject("ConstructionDust");
		dust.transform.position = p_position;
		Object.Destroy(dust, 3.0f);
	}

	public static void CreateDamageFx(Building p_building)
	{
		GameObject fx = new GameObject("DamageFx");
		fx.transform.parent = p_building.transform;
		// Places the effect within half a unit of the building's centre on local x and z.
		fx.transform.localPosition = new Vector3(Random.Range(-0.5f, 0.5f), 0.0f, Random.Range(-0.5f, 0.5f));
		p_building.HasDamageFx = true;
	}
}

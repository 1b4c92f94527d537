/*
 * On each physics step, casts a ray straight down from height 1000 above the object's x and z. If
 * the ray hits a collider in TerrainMask, the object snaps to the hit point raised by
 * HeightAboveTerrain.
 */
using UnityEngine;

public class ClampToTerrain : MonoBehaviour {

	public float HeightAboveTerrain;
	public LayerMask TerrainMask = ~0;

    void Reset()
    {
        // Reset runs when the component is added or reset in the editor, and narrows the mask from
        // every layer to the single named layer.
        TerrainMask = 1 << LayerMask.NameToLayer("T4MObj");
    }

    void FixedUpdate()
	{
		Vector3 pos	= transform.position;
	
		RaycastHit hit = new RaycastHit();
		// A ray length of 1200 reaches down to y = -200. If nothing is hit, the position is left
		// unchanged.
		if ( Physics.Raycast(new Vector3(pos.x, 1000.0f, pos.z), -Vector3.up, out hit, 1200.0f, TerrainMask)) 
		{			
			transform.position = new Vector3(hit.point.x, hit.point.y + HeightAboveTerrain, hit.point.z);
		}
	}
}

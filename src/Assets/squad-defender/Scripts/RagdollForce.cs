/*
 * Pushes a ragdoll away from the object named Defender by applying a force to the back joint of
 * its rig. A name containing Horse selects the horse rig; any other name selects the human rig.
 */
using UnityEngine;

public class RagdollForce : MonoBehaviour
{
	private Transform g_t; 
	private Rigidbody g_r;
	private int type;
	
	// Use this for initialization
	void Start ()
	{
		g_t = transform;
		if (name.Contains("Horse"))
		{
			type = 0;
			g_r = g_t.FindChild("Horse_Rig_Game_Joints").FindChild("Horse_Rig_g_root_j").FindChild("Horse_Rig_g_back_j").rigidbody;
		}
		else 
		{
			type = 1;
			g_r = g_t.FindChild("Human_Rig_Game_Skeleton").FindChild("Human_Rig_g_root_j").FindChild("Human_Rig_g_back_j").rigidbody;
		}
	}
	
	public void AddForce()
	{
		Vector3 vDiff = g_t.position - GameObject.Find("Defender").transform.position;
		// Horizontal force is the offset times 2000 to 4000: with an x offset of 2 and a random
		// value of 0.5, x is 6000. Lift is 40000–48000 for horses and 20000–24000 otherwise.
		float x = vDiff.x * (2000f + 2000f * Random.value);
		float y;
		if (type == 0)
		{
			y = 40000f + Random.value * 8000f;
		}
		else
		{
			y = 20000f + Random.value * 4000f;
		}
		float z = vDiff.z * (2000f + 2000f * Random.value);
		g_r.AddForce(new Vector3(x, y, z));
	}
}

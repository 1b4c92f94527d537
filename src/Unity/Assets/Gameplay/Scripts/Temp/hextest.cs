/*
 * Editor gizmo that draws two blue six-spoke hex shapes, one at the origin and one a unit along X,
 * for checking the hex corner offsets.
 */
using UnityEngine;

public class hextest : MonoBehaviour 
{

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		DrawHex(Vector3.zero);
		DrawHex(new Vector3(1,0,0));
	}


	void DrawHex(Vector3 pos)
	{
		float rx = 0.5f;
		float rz = 0.25f;
		float cos30 = Mathf.Sqrt(3)/2;
		float drx = cos30*0.5f;

		//Hard code

		Gizmos.DrawLine(pos, pos+new Vector3(0,0,rx));
		Gizmos.DrawLine(pos, pos+new Vector3(0,0,-rx));
		Gizmos.DrawLine(pos, pos+new Vector3(drx,0,rz));
		Gizmos.DrawLine(pos, pos+new Vector3(drx,0,-rz));
		Gizmos.DrawLine(pos, pos+new Vector3(-drx,0,rz));
		Gizmos.DrawLine(pos, pos+new Vector3(-drx,0,-rz));
		
	}

}

/*
 * Each frame, once a target has been set through SetTransformToCopy, copies the target's position
 * and local scale and spins the first child by 5 degrees about every axis.
 */
using UnityEngine;

public class CopyTransform : MonoBehaviour {

	private Transform m_transformToCopy;

	// Update is called once per frame
	void Update () {
		if(m_transformToCopy == null){
			return;
		}
		transform.position = m_transformToCopy.position;
		transform.localScale = m_transformToCopy.localScale;

		// This needs at least one child. The turn is applied per frame rather than per second, so
		// the spin speed depends on the frame rate.
		transform.GetChild(0).Rotate ( Vector3.one*5.0f );
	}

	public void SetTransformToCopy( Transform p_transform ){
		m_transformToCopy = p_transform;
	}
}

/*
 * Show puts the indicator at the target's position and leaves its rotation alone; changeLayer
 * stores the given layer number.
 */
using UnityEngine;

public class SelectionIndicator : MonoBehaviour
{
	public int m_layer;

	public void Show(Transform p_target)
	{
		transform.position = p_target.position;
	}

	public void changeLayer(int p_layer)
	{
		m_layer = p_layer;
	}
}

/*
 * Destroys its own GameObject m_deathDelay seconds after the component first starts.
 */
using UnityEngine;

public class MapUnitDeathAnimator : MonoBehaviour
{
	public float m_deathDelay;

	private void Start()
	{
		Destroy(gameObject, m_deathDelay);
	}
}

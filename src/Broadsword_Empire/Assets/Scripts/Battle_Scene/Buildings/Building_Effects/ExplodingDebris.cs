/*
 * Awake stores each child piece with its starting local position. Explode shows the pieces and
 * pushes each outward and upward; Rearm puts them back in place and hides them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplodingDebris : MonoBehaviour
{
	public float m_force = 500.0f;

	private List<Transform> m_pieces = new List<Transform>();
	private List<Vector3> m_positions = new List<Vector3>();

	private void Awake()
	{
		foreach(Transform piece in transform)
		{
			m_pieces.Add(piece);
			m_positions.Add(piece.localPosition);
		}
	}

	public void Explode(float p_intensity)
	{
		foreach(Transform piece in m_pieces)
		{
			piece.gameObject.SetActive(true);
			// For a piece at local (1,0,0) with intensity 1, the force is (1,1,0) times 500.
			piece.rigidbody.AddForce((piece.localPosition.normalized + Vector3.up) * m_force * p_intensity);
		}
	}

	public void Rearm()
	{
		for(int i = 0; i < m_pieces.Count; i++)
		{
			m_pieces[i].localPosition = m_positions[i];
			m_pieces[i].gameObject.SetActive(false);
		}
	}
}

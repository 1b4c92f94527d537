using UnityEngine;

public class SetActiveFalseTimer : MonoBehaviour
{
	// how long the effect shows; StartTimer adds its own time to it
	public float m_duration = 2.0f;

	public void StartTimer(float p_time)
	{
		CancelInvoke("SetActiveFalse");
		Invoke("SetActiveFalse", m_duration + p_time);
	}

	private void SetActiveFalse()
	{
		gameObject.SetActive(false);
	}
}

using UnityEngine;

// Sits on the map music (beside StrategyAudioManager) and fades it when the music setting changes.
public class VolumeAdust : MonoBehaviour
{
	private static VolumeAdust m_instance;

	public float m_fadeTime = 1.0f;

	public static VolumeAdust Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(VolumeAdust)) as VolumeAdust;
			}
			return m_instance;
		}
	}

	public void StartTimer(bool p_fadeIn)
	{
		TweenVolume.Begin(gameObject, m_fadeTime, p_fadeIn ? 1 : 0);
	}
}

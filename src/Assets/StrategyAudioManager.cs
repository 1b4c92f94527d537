using UnityEngine;

public class StrategyAudioManager : GenericAudioManager
{
	private static StrategyAudioManager m_instance;

	[SerializeField] private AudioClip m_winClip;
	[SerializeField] private AudioClip m_loseClip;

	public static StrategyAudioManager Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(StrategyAudioManager)) as StrategyAudioManager;
			}
			return m_instance;
		}
	}

	// a level starts silent; Game.Start plays the map music and fades it in
	public void StartInstance()
	{
		audio.Stop();
		audio.volume = 0;
	}

	public void PlayResultClip(bool p_win)
	{
		audio.clip = p_win ? m_winClip : m_loseClip;
		audio.loop = false;
		audio.Play();
	}
}

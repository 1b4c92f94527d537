/*
 * Provides one battle audio manager on demand, finding an existing one or spawning
 * BattleMusicPrefab from Resources and caching it.
 */
using UnityEngine;

public class BattleAudioManager : GenericAudioManager 
{
    private static BattleAudioManager m_instance;

    [SerializeField]
    private AudioClip	m_siegeClip;

    public static BattleAudioManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType(typeof(BattleAudioManager)) as BattleAudioManager;
                if (m_instance == null)
                {
                    m_instance = (Instantiate( Resources.Load("BattleMusicPrefab")) as GameObject).GetComponent<BattleAudioManager>();
                }
            }

            return m_instance;
        }
    }

	public void PlaySiege()
	{
		// The siege clip replaces whatever clip was set and loops until changed.
		this.audio.clip = m_siegeClip;
		this.audio.loop = true;
		this.audio.Play();
	}
}

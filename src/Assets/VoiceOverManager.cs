/*
 * Plays no sound itself: each getter hands back one clip, drawn at random from a pool kept per
 * array, and the caller plays it. The pools exist only after loadBank; a getter called before that
 * finds no key, and Draw's dictionary lookup throws. The static Instance is looked up in the scene
 * once and then cached.
 */
using UnityEngine;
using System.Collections.Generic;

// The heroes' lines: each is drawn from the bank once before any comes again.
public class VoiceOverManager : MonoBehaviour
{
	private static VoiceOverManager m_instance;

	[SerializeField] private AudioClip[] m_frenchBattleClips;
	[SerializeField] private AudioClip[] m_frenchMoveClips;
	[SerializeField] private AudioClip[] m_englishClips;
	[SerializeField] private AudioClip[] m_spanishClips;
	[SerializeField] private AudioClip[] m_germanClips;

	/// <summary>
	/// Keyed by the array reference itself, so each serialized array has its own pool; two fields
	/// holding the same array would share one.
	/// </summary>
	private Dictionary<AudioClip[], List<AudioClip>> m_bank = new Dictionary<AudioClip[], List<AudioClip>>();

	public static VoiceOverManager Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(VoiceOverManager)) as VoiceOverManager;
			}
			return m_instance;
		}
	}

	public void loadBank()
	{
		// Clearing first makes a repeated load start every pool full again.
		m_bank.Clear();
		foreach(AudioClip[] clips in new AudioClip[][] { m_frenchBattleClips, m_frenchMoveClips, m_englishClips, m_spanishClips, m_germanClips })
		{
			// The pool is a copy, so removing drawn clips leaves the serialized array whole.
			m_bank[clips] = new List<AudioClip>(clips);
		}
	}

	public AudioClip getFrenchVO(bool p_battle)
	{
		return Draw(p_battle ? m_frenchBattleClips : m_frenchMoveClips);
	}

	public AudioClip getEnglishVO()
	{
		return Draw(m_englishClips);
	}

	public AudioClip getSpanishVO()
	{
		return Draw(m_spanishClips);
	}

	public AudioClip getGermanVO()
	{
		return Draw(m_germanClips);
	}

	private AudioClip Draw(AudioClip[] p_clips)
	{
		List<AudioClip> left = m_bank[p_clips];
		// An emptied pool is refilled with the whole array; with three clips, for example, all
		// three come out in some order before the first can come again.
		if(left.Count == 0)
		{
			left.AddRange(p_clips);
		}
		// The int form of Random.Range excludes its upper bound, so the index runs from 0 to Count
		// - 1.
		int index = Random.Range(0, left.Count);
		AudioClip clip = left[index];
		left.RemoveAt(index);
		return clip;
	}
}

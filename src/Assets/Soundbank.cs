using UnityEngine;

public class Soundbank : MonoBehaviour
{
	public AudioClip[] m_clangingSounds;
	public AudioClip[] m_battleSounds;
	public AudioClip[] m_moveSounds;

	// a unit's random reply, when it is sent to battle or on a move
	public AudioClip getSound(bool p_battle)
	{
		AudioClip[] clips = p_battle ? m_battleSounds : m_moveSounds;
		return clips[Random.Range(0, clips.Length)];
	}
}

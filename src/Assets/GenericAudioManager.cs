using UnityEngine;

public class GenericAudioManager : MonoBehaviour
{
	// the music that the AudioSource starts with; Play goes back to it
	private AudioClip m_music;

	protected virtual void Awake()
	{
		m_music = audio.clip;
	}

	public void Play()
	{
		audio.clip = m_music;
		audio.loop = true;
		audio.Play();
	}

	public void FadeIn(float p_duration)
	{
		TweenVolume.Begin(gameObject, p_duration, PlayerPrefs.GetInt("S.Music", 1));
	}

	public void FadeOut(float p_duration)
	{
		TweenVolume.Begin(gameObject, p_duration, 0);
	}
}

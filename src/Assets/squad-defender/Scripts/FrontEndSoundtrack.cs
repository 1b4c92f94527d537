using UnityEngine;
using System.Collections;

public class FrontEndSoundtrack : MonoBehaviour
{
	private static FrontEndSoundtrack m_instance;
	
	public enum Soundtrack
	{
		MainMenu,
		Campaign,
		Credits
	}
	
	[SerializeField] private AudioClip[] m_mainMenuTracks;
	[SerializeField] private AudioClip[] m_campaignTracks;
	[SerializeField] private AudioClip m_creditsTrack;
	
	/// <summary>
	/// Starts as MainMenu, so ChangeMusicForMainMenu does nothing until another soundtrack is
	/// chosen; Start plays a menu track directly.
	/// </summary>
	private Soundtrack m_currentSoundTrack;
	
	[SerializeField] private bool m_bDebug;
	
	/// <summary>
	/// Looked up lazily. Returns null if the scene holds no instance.
	/// </summary>
	public static FrontEndSoundtrack Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = FindObjectOfType(typeof(FrontEndSoundtrack)) as FrontEndSoundtrack;
			}
			
			return m_instance;
		}
	}
	
	private void Start()
	{
		MusicSettingToggled();
		
		StopAllCoroutines();
		StartCoroutine(ChangeTrack(GetRandomTrack(m_mainMenuTracks)));
	}
	
	private AudioClip GetRandomTrack(AudioClip[] p_clips)
	{
		// Needs at least one clip: with none, index 0 is out of range.
		return p_clips[Random.Range(0,Mathf.Max(0, p_clips.Length))];
	}
	
	public void MusicSettingToggled()
	{
		// The 0 or 1 setting is used directly as target volume, and music defaults to on.
		int music = PlayerPrefs.GetInt("S.Music", 1);
		TweenVolume.Begin(audio.gameObject, 0.1f, music);
	}
	
	public void ChangeMusicForMainMenu()
	{
		//If we're already on that track, there's no need to start all over again
		if( m_currentSoundTrack == Soundtrack.MainMenu )
		{ return; }
		
		m_currentSoundTrack = Soundtrack.MainMenu;
		
		// Stops any earlier fade that is still waiting, so it cannot swap in its clip after this
		// one.
		StopAllCoroutines();
		StartCoroutine(ChangeTrack(GetRandomTrack(m_mainMenuTracks)));
	}
	
	public void ChangeMusicForCampaign()
	{
		//If we're already on that track, there's no need to start all over again
		if( m_currentSoundTrack == Soundtrack.Campaign )
		{ return; }
		
		m_currentSoundTrack = Soundtrack.Campaign;
		
		StopAllCoroutines();
		StartCoroutine(ChangeTrack(GetRandomTrack(m_campaignTracks)));
	}
	
	public void ChangeMusicForCredits()
	{
		//If we're already on that track, there's no need to start all over again
		if( m_currentSoundTrack == Soundtrack.Credits )
		{ return; }
		
		m_currentSoundTrack = Soundtrack.Credits;
		
		StopAllCoroutines();
		StartCoroutine(ChangeTrack(m_creditsTrack));
	}
	
	private IEnumerator ChangeTrack(AudioClip p_clip)
	{
		//Fade Out
		TweenVolume.Begin(audio.gameObject, 2, 0);
		// The clip is swapped only after the 2-second fade-out ends.
		yield return new WaitForSeconds(2);
		
		//Set New Track
		audio.clip = p_clip;
		audio.Play();
		
		//Fade In
		TweenVolume.Begin(audio.gameObject, 2, PlayerPrefs.GetInt("S.Music", 1));
	}
	
	private void OnGUI()
	{
		if( !m_bDebug )
		{ return; }
		
		if( audio.isPlaying )
		{
			GUI.Label(new Rect(100, 100, 200, 40), audio.clip.name);
		}
	}
}

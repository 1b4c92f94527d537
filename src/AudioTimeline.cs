/*
 * Draws debug labels on every GUI pass showing the time, clip name, playing state, enabled flag
 * and volume of the AudioSource cached in Start.
 */
using UnityEngine;

public class AudioTimeline : MonoBehaviour {

	private AudioSource m_audioSource;

	// Use this for initialization
	void Start () {
		// The audio component is looked up once here, and OnGUI reads it each frame after that.
		m_audioSource = this.transform.audio;
	}

	/*
	 * __debugging__
	 */
	private void OnGUI() {
		// The labels stack 50 pixels apart, starting at (100, 100).
		GUI.Label(new Rect(100, 100, 100, 100), "TIME: " + m_audioSource.time);
		GUI.Label(new Rect(100, 150, 100, 100), "TIME: " + m_audioSource.clip.name);
		GUI.Label(new Rect(100, 200, 100, 100), "IS PLAYING: " + m_audioSource.isPlaying);
		GUI.Label(new Rect(100, 250, 100, 100), "IS ENABLED: " + m_audioSource.enabled);
		GUI.Label(new Rect(100, 300, 100, 100), "VOLUME: " + m_audioSource.volume);
	}

}

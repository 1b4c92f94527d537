using UnityEngine;

/// <summary>
/// Holds a list of tracks set in the inspector; Start does nothing.
/// </summary>
public class Music : MonoBehaviour
{
	public AudioClip[] Tracks;
	
	private AudioSource _BGM;
	
	// Use this for initialization
	void Start ()
	{
	
	}
}

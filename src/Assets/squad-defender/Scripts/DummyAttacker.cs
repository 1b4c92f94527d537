/*
 * Renames its object to Dummy, then on start tweens it with iTween one unit back and six units
 * forward over 1.6 seconds with ease-in-out.
 */
using UnityEngine;

public class DummyAttacker : MonoBehaviour
{
	
	void Awake()
	{
		transform.name = "Dummy";
	}
	
	// Use this for initialization
	void Start ()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position - transform.forward));
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + (transform.forward * 6), "time", 1.6f, "easetype", iTween.EaseType.easeInOutQuad));
	}
	
}

using UnityEngine;

/// <summary>
/// Attached as a component; its Start callback runs no code.
/// </summary>
public class ActivateAccordingToRegion : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}

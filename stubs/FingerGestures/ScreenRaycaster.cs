// Stand-in for FingerGestures' ScreenRaycaster: finds the collider under a screen point through the main camera, with
// the engine's physics, on every layer but those in IgnoreLayerMask.
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
	public LayerMask IgnoreLayerMask;

	internal bool Raycast(Vector2 screenPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		Camera cam = Camera.main;
		return cam != null && Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, Mathf.Infinity, ~(int)IgnoreLayerMask);
	}
}

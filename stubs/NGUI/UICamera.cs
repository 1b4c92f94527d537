// Stand-in for NGUI's UICamera: marks the camera that sees the NGUI widgets; Raycast finds the widget collider
// under a screen point through each such camera (layers in eventReceiverMask), with the engine's physics.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;

	public static bool Raycast(Vector3 inPos, ref RaycastHit hit)
	{
		foreach (UICamera uiCamera in FindObjectsOfType(typeof(UICamera)))
		{
			Camera cam = uiCamera.camera;
			if (uiCamera.enabled && cam != null && Physics.Raycast(cam.ScreenPointToRay(inPos), out hit, Mathf.Infinity, uiCamera.eventReceiverMask))
			{
				return true;
			}
		}
		return false;
	}
}

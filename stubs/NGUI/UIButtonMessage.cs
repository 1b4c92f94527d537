// Stand-in for NGUI's UIButtonMessage: when clicked (OnClick) while enabled, sends functionName with the button's object
// to target, or to its own object when none (handlers may take the button or nothing).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		// Only a click sends here, while NGUI's UIButtonMessage can be set to send on other events
		// too.
		if (enabled && !string.IsNullOrEmpty(functionName))
		{
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// Stand-in for FingerGestures' GestureRecognizerTS<T>: while enabled, raises OnGesture with a gesture played in by the
// host (FingerGestures.Simulate*), unless the global touch filter drops the touch; the gesture's Hit is what the
// ScreenRaycaster (on the recognizer's object, or else the scene's) finds under the touch.
using UnityEngine;

public abstract class GestureRecognizerTS<T> : MonoBehaviour where T : Gesture
{
	public event System.Action<T> OnGesture;

	internal void Raise(T gesture, Vector2 position)
	{
		if (!enabled || (FingerGestures.GlobalTouchFilter != null && !FingerGestures.GlobalTouchFilter(0, position)))
		{
			return;
		}
		ScreenRaycaster raycaster = GetComponent<ScreenRaycaster>();
		if (raycaster == null)
		{
			raycaster = (ScreenRaycaster)FindObjectOfType(typeof(ScreenRaycaster));
		}
		if (raycaster != null)
		{
			raycaster.Raycast(position, out gesture.Hit);
		}
		if (OnGesture != null)
		{
			OnGesture(gesture);
		}
	}
}

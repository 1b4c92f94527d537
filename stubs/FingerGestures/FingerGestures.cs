// Stand-in for the FingerGestures asset's FingerGestures: the global touch filter that every recognizer asks first.
// Host entry (for the player and tests; there is no touch screen): SimulateTap, SimulateDrag and SimulatePinch play a
// one-finger tap at a screen point, a drag by a screen delta and a pinch by a distance delta (both at the screen's
// centre) into every enabled recognizer of that kind in the scene.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public static System.Func<int, Vector2, bool> GlobalTouchFilter;

	public static void SimulateTap(Vector2 screenPos)
	{
		foreach (TapRecognizer recognizer in FindObjectsOfType(typeof(TapRecognizer)))
		{
			recognizer.Raise(new TapGesture(), screenPos);
		}
	}

	public static void SimulateDrag(Vector2 delta)
	{
		foreach (DragRecognizer recognizer in FindObjectsOfType(typeof(DragRecognizer)))
		{
			DragGesture gesture = new DragGesture();
			gesture.DeltaMove = delta;
			recognizer.Raise(gesture, ScreenCentre());
		}
	}

	public static void SimulatePinch(float delta)
	{
		foreach (PinchRecognizer recognizer in FindObjectsOfType(typeof(PinchRecognizer)))
		{
			PinchGesture gesture = new PinchGesture();
			gesture.Delta = delta;
			recognizer.Raise(gesture, ScreenCentre());
		}
	}

	static Vector2 ScreenCentre()
	{
		return new Vector2(Screen.width / 2f, Screen.height / 2f);
	}
}

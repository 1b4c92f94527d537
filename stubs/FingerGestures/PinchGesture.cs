// Stand-in for FingerGestures' PinchGesture: a two-finger pinch; Delta is how much the fingers' distance changed.
public class PinchGesture : Gesture
{
	public float Delta { get; set; }
}

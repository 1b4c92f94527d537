// Stand-in for FingerGestures' DragGesture: a one-finger drag; DeltaMove is how far the finger moved on the screen.
using UnityEngine;

public class DragGesture : Gesture
{
	public Vector2 DeltaMove { get; set; }
}

// Stand-in for FingerGestures' Gesture: what a recognized gesture carries; Hit is the collider under the touch.
using UnityEngine;

public abstract class Gesture
{
	public RaycastHit Hit;
}

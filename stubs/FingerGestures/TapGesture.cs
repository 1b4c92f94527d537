// Stand-in for FingerGestures' TapGesture: a one-finger tap.
using UnityEngine;

public class TapGesture : Gesture
{
}

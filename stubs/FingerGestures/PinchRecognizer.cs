// Stand-in for FingerGestures' PinchRecognizer: raises PinchGesture events (see GestureRecognizerTS<T>).
using UnityEngine;

public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
}

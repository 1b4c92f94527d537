// Stand-in for FingerGestures' DragRecognizer: raises DragGesture events (see GestureRecognizerTS<T>).
using UnityEngine;

public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
}

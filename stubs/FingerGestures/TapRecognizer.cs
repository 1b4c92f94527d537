// Stand-in for FingerGestures' TapRecognizer: raises TapGesture events (see GestureRecognizerTS<T>).
using UnityEngine;

public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
}

// Stand-in for FingerGestures' GestureRecognizer: the base of the recognizers (see GestureRecognizerTS<T>).
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
}

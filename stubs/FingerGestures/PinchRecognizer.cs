// Stand-in for FingerGestures' PinchRecognizer: raises PinchGesture events (see GestureRecognizerTS<T>).
public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
}

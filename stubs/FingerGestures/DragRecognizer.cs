// Stand-in for FingerGestures' DragRecognizer: raises DragGesture events (see GestureRecognizerTS<T>).
public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
}

// Stand-in for FingerGestures' TapRecognizer: raises TapGesture events (see GestureRecognizerTS<T>).
public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
}

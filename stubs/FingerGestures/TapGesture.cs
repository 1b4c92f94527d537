// Stand-in for FingerGestures' TapGesture: a one-finger tap.
public class TapGesture : Gesture
{
}

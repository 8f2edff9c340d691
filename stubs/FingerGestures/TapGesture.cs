// Stand-in for the FingerGestures plugin: a tap on the screen.
public class TapGesture : Gesture
{
}

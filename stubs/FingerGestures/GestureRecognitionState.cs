// Stand-in for the FingerGestures plugin: where a gesture's recognition stands.
public enum GestureRecognitionState
{
	Ready,
	Started,
	InProgress,
	Ended
}

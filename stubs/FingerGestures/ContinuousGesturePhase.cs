// Stand-in for the FingerGestures plugin: the phase of a gesture that goes on over several frames.
public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended
}

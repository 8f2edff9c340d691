// Stand-in for the FingerGestures plugin: a gesture that goes on over several frames.
public class ContinuousGesture : Gesture
{
	/// <summary>Started, Updated or Ended, from the recognition State.</summary>
	public ContinuousGesturePhase Phase
	{
		get
		{
			switch (State)
			{
				case GestureRecognitionState.Started:
					return ContinuousGesturePhase.Started;
				case GestureRecognitionState.InProgress:
					return ContinuousGesturePhase.Updated;
				case GestureRecognitionState.Ended:
					return ContinuousGesturePhase.Ended;
				default:
					return ContinuousGesturePhase.None;
			}
		}
	}
}

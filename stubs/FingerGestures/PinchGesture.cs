// Stand-in for the FingerGestures plugin: two fingers moving apart or together.
public class PinchGesture : ContinuousGesture
{
	/// <summary>Change of the distance between the fingers since the last frame, in pixels.</summary>
	public float Delta { get; set; }
}

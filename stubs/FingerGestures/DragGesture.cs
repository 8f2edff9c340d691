// Stand-in for the FingerGestures plugin: a finger dragged across the screen.
using UnityEngine;

public class DragGesture : ContinuousGesture
{
	/// <summary>Movement in pixels since the last frame.</summary>
	public Vector2 DeltaMove { get; set; }
}

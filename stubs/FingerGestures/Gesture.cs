// Stand-in for the FingerGestures plugin: a recognised gesture, passed to the OnTap/OnDrag/OnPinch handlers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain state: whoever plays the touch screen's part fills it in and hands it to the handler.
/// </summary>
public class Gesture
{
	private readonly List<FingerGestures.Finger> fingers = new List<FingerGestures.Finger>();

	/// <summary>Screen position of the gesture.</summary>
	public Vector2 Position { get; set; }

	/// <summary>The object under the gesture, or null.</summary>
	public GameObject Selection { get; set; }

	/// <summary>Seconds since the gesture started.</summary>
	public float ElapsedTime { get; set; }

	public GestureRecognitionState State { get; set; }

	/// <summary>The fingers on the screen for this gesture.</summary>
	public List<FingerGestures.Finger> Fingers
	{
		get { return fingers; }
	}
}

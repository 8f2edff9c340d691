// Stand-in for the FingerGestures plugin: its finger type and its pixel-to-centimetre conversion.
using UnityEngine;

public static class FingerGestures
{
	/// <summary>Screen resolution used when the screen does not tell its own.</summary>
	public const float DefaultScreenDpi = 96f;

	public class Finger
	{
		public int Index;
	}

	/// <summary>A distance in pixels on this screen, in centimetres.</summary>
	public static Vector2 Centimeters(this Vector2 pixels)
	{
		float dpi = Screen.dpi > 0f ? Screen.dpi : DefaultScreenDpi;
		return pixels * (2.54f / dpi);
	}
}

using UnityEngine;

/// <summary>
/// Shared UI colours.
/// </summary>
public static class Constants
{
	/// <summary>
	/// 0-1: white and black; 2-13: text and outline colours of the power-ups' names
	/// (Applejack, Rainbow Dash, Rarity, Pinkie Pie, Fluttershy, Twilight Sparkle);
	/// 14-15: outline of a button not selected and selected.
	/// </summary>
	public static readonly Color[] COLORS = new Color[]
	{
		new Color(1f, 1f, 1f),
		new Color(0f, 0f, 0f),
		new Color(0.99f, 0.73f, 0.38f),
		new Color(0.62f, 0.31f, 0.07f),
		new Color(0.55f, 0.84f, 0.98f),
		new Color(0.09f, 0.38f, 0.64f),
		new Color(0.95f, 0.93f, 0.98f),
		new Color(0.44f, 0.22f, 0.62f),
		new Color(0.98f, 0.67f, 0.84f),
		new Color(0.75f, 0.18f, 0.49f),
		new Color(1f, 0.96f, 0.62f),
		new Color(0.80f, 0.56f, 0.15f),
		new Color(0.80f, 0.62f, 0.96f),
		new Color(0.35f, 0.15f, 0.55f),
		new Color(0.47f, 0.27f, 0.60f),
		new Color(0.98f, 0.80f, 0.20f)
	};
}

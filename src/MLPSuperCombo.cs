using System;

/// <summary>
/// The tile of a super combo (two special tiles combined).
/// </summary>
public class MLPSuperCombo : DefaultTile
{
	/// <summary>
	/// Raised when the super combo goes off.
	/// </summary>
	public static event Action<DefaultTile> OnComboRaised;
}

using System;

/// <summary>
/// A special tile that destroys its row or its column.
/// </summary>
public class DestroyLineTile : DefaultTile
{
	/// <summary>
	/// Raised when a line tile goes off.
	/// </summary>
	public static event Action<DefaultTile> OnComboRaised;
}

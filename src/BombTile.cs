using System;

/// <summary>
/// A special tile that destroys the tiles around it.
/// </summary>
public class BombTile : DefaultTile
{
	/// <summary>
	/// Raised when a bomb goes off.
	/// </summary>
	public static event Action<DefaultTile> OnComboRaised;
}

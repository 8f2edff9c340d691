using System;

/// <summary>
/// A special tile that destroys every tile of a colour.
/// </summary>
public class DestroyTilesByColor : DefaultTile
{
	/// <summary>
	/// Raised when the tile goes off.
	/// </summary>
	public static event Action<DefaultTile> OnComboRaised;

	/// <summary>
	/// Raised when the tile has been given the colour it destroys.
	/// </summary>
	public static event Action<DefaultTile> OnDestroyTilesByColorInitialized;
}

using System;

/// <summary>
/// The game's input: the player taps a tile to destroy its island.
/// </summary>
public class MLPTileTapInput : AbstractTileInput
{
	/// <summary>
	/// Raised when a tapped tile makes no match.
	/// </summary>
	public static event Action<DefaultTile> OnTapTileFail;
}

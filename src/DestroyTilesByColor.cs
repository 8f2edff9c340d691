using System;
using System.Collections.Generic;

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

	/// <summary>
	/// Gives the tile the colour it destroys.
	/// </summary>
	public void SetDestroyColor(TileColorType color)
	{
		TileColor = color;
		if (OnDestroyTilesByColorInitialized != null)
		{
			OnDestroyTilesByColorInitialized(this);
		}
	}

	public override List<DefaultTile> GetAffectedTiles(int depth)
	{
		List<DefaultTile> result = GetTilesAround(0, 0, 0, 0);
		Board.ApplyActionToAll(delegate(Match3BoardPiece boardPiece) {
			if (boardPiece.Tile != null && boardPiece.Tile != this && !boardPiece.Tile.IsDestroying && boardPiece.Tile.TileColor == tileColor)
			{
				result.Add(boardPiece.Tile);
			}
		}, true);
		return result;
	}

	/// <summary>
	/// The tile goes off: it is destroyed with the tiles it affects.
	/// </summary>
	public override void Destroy()
	{
		GoOff(OnComboRaised);
	}
}

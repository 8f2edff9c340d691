using System;
using System.Collections.Generic;

/// <summary>
/// A rule that creates new tiles (of a type and colour) for the board.
/// </summary>
[Serializable]
public class TileSpawnRule
{
	public TileType TileType;
	public TileColorType TileColor;

	/// <summary>
	/// Creates a new tile following the rule.
	/// </summary>
	/// <param name="isBoardSetup">Whether the board is being set up.</param>
	/// <param name="boardPiece">The board piece the tile is for, if known.</param>
	/// <param name="excludedColors">Colours the new tile must not have.</param>
	public virtual DefaultTile SpawnNewTile(bool isBoardSetup, Match3BoardPiece boardPiece, List<TileColorType> excludedColors)
	{
		throw new NotImplementedException();
	}
}

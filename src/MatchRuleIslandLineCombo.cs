using System.Collections.Generic;

/// <summary>
/// An island rule for the islands in a line; the special tile created depends on the line.
/// </summary>
public class MatchRuleIslandLineCombo : MatchRuleIsland
{
	/// <summary>
	/// The special tile a match in a row creates.
	/// </summary>
	public TileType specialTileForRow = TileType.NORMAL;

	/// <summary>
	/// An island wider than high creates the row's special tile, else the column's.
	/// </summary>
	public override TileType GetSpecialTileType(List<DefaultTile> tiles)
	{
		int minRow = int.MaxValue, maxRow = int.MinValue, minCol = int.MaxValue, maxCol = int.MinValue;
		foreach (DefaultTile tile in tiles)
		{
			minRow = System.Math.Min(minRow, tile.BoardPiece.BoardPosition.row);
			maxRow = System.Math.Max(maxRow, tile.BoardPiece.BoardPosition.row);
			minCol = System.Math.Min(minCol, tile.BoardPiece.BoardPosition.col);
			maxCol = System.Math.Max(maxCol, tile.BoardPiece.BoardPosition.col);
		}
		return maxCol - minCol > maxRow - minRow ? specialTileForRow : specialTileTypeToSpawn;
	}
}

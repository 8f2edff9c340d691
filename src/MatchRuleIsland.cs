using System.Collections.Generic;

/// <summary>
/// A rule matching an island of tiles of the same colour; a big enough island creates a special tile.
/// </summary>
public class MatchRuleIsland : MatchRuleBase
{
	/// <summary>
	/// The special tile a match of this rule creates.
	/// </summary>
	public TileType specialTileTypeToSpawn = TileType.NORMAL;

	/// <summary>
	/// Fewest tiles of an island matched by this rule (the finder gives an island the rule with the most it reaches).
	/// </summary>
	public int MinTiles = 2;

	/// <summary>
	/// Destroys the island; the special tile it creates takes the place of the first tile (the tapped one).
	/// </summary>
	public override void RaiseMatchActions(List<DefaultTile> tiles)
	{
		Match3BoardPiece boardPiece = tiles[0].BoardPiece;
		TileColorType color = tiles[0].TileColor;
		TileType specialTileType = GetSpecialTileType(tiles);

		base.RaiseMatchActions(tiles);

		if (specialTileType != TileType.NORMAL && boardPiece != null && boardPiece.Tile == null)
		{
			DefaultTile special = Match3BoardGameLogic.Instance.BoardRenderer.SpawnSpecificTileAt(boardPiece.BoardPosition, specialTileType, TileColorType.None);
			if (special is DestroyTilesByColor)
			{
				((DestroyTilesByColor)special).SetDestroyColor(color);
			}
		}
	}

	/// <summary>
	/// The special tile the island creates.
	/// </summary>
	public virtual TileType GetSpecialTileType(List<DefaultTile> tiles)
	{
		return specialTileTypeToSpawn;
	}
}

using System.Collections.Generic;

/// <summary>
/// Win condition: destroy a number of tiles of any of the listed types.
/// </summary>
public class DestroyListTileTypesWinCondition : DestroyTileWinCondition
{
	public List<TileType> TileTypes = new List<TileType>();

	public override bool IsTileBelong(DefaultTile tile)
	{
		return tile != null && TileTypes.Contains(tile.TileType) && (!CheckTileColor || tile.TileColor == TileColor);
	}
}

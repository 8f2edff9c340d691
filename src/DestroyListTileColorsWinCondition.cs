/// <summary>
/// Win condition: destroy a number of tiles of several colours; a multicolour condition takes any colour.
/// </summary>
public class DestroyListTileColorsWinCondition : DestroyTileWinCondition
{
	public bool IsMulticolor;

	public override bool IsTileBelong(DefaultTile tile)
	{
		return tile != null && (!CheckTileType || tile.TileType == TileType) && (IsMulticolor || !CheckTileColor || tile.TileColor == TileColor);
	}
}

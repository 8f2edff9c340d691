/// <summary>
/// Kind of a tile on the board: a normal coloured tile or one of the special tiles it turns into.
/// </summary>
public enum TileType
{
	NORMAL,
	CHANGE_COLOR,
	SPECIAL_COLUMN,
	SPECIAL_ROW,
	SPECIAL_BOX
}

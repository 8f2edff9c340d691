/// <summary>
/// Kind of a board piece (the cell that holds a tile). Board pieces prefabs are looked up by it.
/// </summary>
public enum BoardPieceType
{
	Normal,
	Empty
}

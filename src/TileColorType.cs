/// <summary>
/// Colour of a tile. None is a tile without colour; Multicolor matches every colour.
/// </summary>
public enum TileColorType
{
	None,
	Blue,
	Pink,
	White,
	Yellow,
	Multicolor
}

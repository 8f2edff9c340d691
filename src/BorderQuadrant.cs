/// <summary>
/// Quarter of a board piece a border element is placed on (cast from 0..3).
/// </summary>
public enum BorderQuadrant
{
	TopLeft = 0,
	TopRight = 1,
	BottomLeft = 2,
	BottomRight = 3
}

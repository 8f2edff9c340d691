/// <summary>
/// Shape of a board border element; its name is given to the border object.
/// </summary>
public enum BorderType
{
	None_Filled,
	None_Empty,
	Inner_Diagonal_Left,
	Inner_Diagonal_Right,
	Outter_Diagonal_Left,
	Outter_Diagonal_Right,
	Inner_Vertical_Left,
	Inner_Vertical_Right,
	Outter_Vertical_Left,
	Outter_Vertical_Right,
	TopDiagonal_Inner_Right,
	TopDiagonal_Outter_Right,
	BottomDiagonal_Inner_Right,
	BottomDiagonal_Outter_Right,
	Line_Left,
	Line_Right,
	Line_Top,
	Line_Bottom,
	Corner_BottomLeft,
	Corner_BottomRight,
	Corner_TopLeft,
	Corner_TopRight,
	Inverse_Corner_BottomLeft,
	Inverse_Corner_BottomRight,
	Inverse_Corner_TopLeft,
	Inverse_Corner_TopRight
}

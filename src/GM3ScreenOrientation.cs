/// <summary>
/// The orientation of the screen as the game sees it.
/// </summary>
public enum GM3ScreenOrientation
{
	None,
	Portrait,
	Landscape
}

/// <summary>
/// A tile holding a pony to rescue: it is removed when it reaches the bottom of the board.
/// </summary>
public class RescueTile : DefaultTile
{
}

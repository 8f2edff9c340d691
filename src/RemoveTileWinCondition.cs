/// <summary>
/// Win condition: remove a number of tiles from the board.
/// </summary>
public class RemoveTileWinCondition : AbstractWinCondition
{
}

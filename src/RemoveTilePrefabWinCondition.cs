/// <summary>
/// Win condition: remove a number of tiles of a prefab from the board.
/// </summary>
public class RemoveTilePrefabWinCondition : AbstractWinCondition
{
}

/// <summary>
/// Win condition: destroy a number of tiles of a prefab.
/// </summary>
public class DestroyTilePrefabWinCondition : AbstractWinCondition
{
}

/// <summary>
/// Win condition: destroy the layers of the tiles.
/// </summary>
public class DestroyTileLayerWinCondition : AbstractWinCondition
{
}

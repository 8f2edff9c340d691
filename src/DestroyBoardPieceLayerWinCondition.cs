/// <summary>
/// Win condition: destroy the layers of the board pieces.
/// </summary>
public class DestroyBoardPieceLayerWinCondition : AbstractWinCondition
{
}

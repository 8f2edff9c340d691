/// <summary>
/// Lose condition of the rescue levels: the ponies must be rescued within a number of moves.
/// </summary>
public class RescueLoseCondition : MoveLoseCondition
{
}

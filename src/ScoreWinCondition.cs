/// <summary>
/// Win condition: reach a score.
/// </summary>
public class ScoreWinCondition : AbstractWinCondition
{
}

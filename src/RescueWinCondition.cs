/// <summary>
/// Win condition: rescue a number of ponies.
/// </summary>
public class RescueWinCondition : AbstractWinCondition
{
}

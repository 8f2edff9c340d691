/// <summary>
/// The kinds of HUD counter for the lose conditions, one for each kind of lose condition.
/// </summary>
public enum MLPHudLoseConditionCounterType
{
	None,
	Rescue,
	Moves,
	Timer
}

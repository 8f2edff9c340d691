/// <summary>
/// How an achievement is earned: by performing an action, or by collecting different objects.
/// </summary>
public enum AchievementType
{
	PERFORM,
	RECOLECT
}

/// <summary>
/// Difficulty of a boss; its int value is the index the level data gives (0 the easiest).
/// </summary>
public enum MLPBossDifficultyLevel
{
	Easy,
	Medium,
	Hard
}

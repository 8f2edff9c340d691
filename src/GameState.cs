/// <summary>
/// State of the level being played. A level is Initialized until the player may play (goals shown, tutorial done).
/// </summary>
public enum GameState
{
	Initialized,
	Started,
	Paused,
	Win,
	GameOver
}

/// <summary>
/// The ways to play a level: the adventure map or the infinite (Discord) mode.
/// </summary>
public enum MLPGameMode
{
	Adventure,
	Infinite
}

/// <summary>
/// Kind of a level, as set in the level data.
/// </summary>
public enum MLPLevelType
{
}

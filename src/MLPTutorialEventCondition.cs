/// <summary>
/// What must happen on the board before a tutorial step starts.
/// </summary>
public enum MLPTutorialEventCondition
{
	NoConditions,
	DestroyOrRemoveTileOfColor,
	DestroyOrRemoveTileOfType,
	DestroyOrRemoveTileOfTypeAndColor
}

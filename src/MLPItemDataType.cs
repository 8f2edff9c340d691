/// <summary>
/// Kind of an item in the player's inventory; stored as an int in the player json ("type").
/// </summary>
public enum MLPItemDataType
{
	Booster,
	PowerUp
}

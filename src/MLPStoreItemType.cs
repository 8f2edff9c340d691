/// <summary>
/// Kind of a store item; stored as an int in the store json ("type").
/// </summary>
public enum MLPStoreItemType
{
	Booster,
	PowerUp,
	Coins,
	Lives,
	Moves,
	Pack,
	ContinuePack,
	HoursFreeLives,
	ContinueMovesTime
}

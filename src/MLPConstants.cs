using System.Collections.Generic;

/// <summary>
/// Game wide tables.
/// </summary>
public static class MLPConstants
{
	/// <summary>
	/// Level from which a power-up store item can be bought, by store item id.
	/// An item not listed is never locked.
	/// </summary>
	public static Dictionary<string, int> PUStoreUnlockLevels = new Dictionary<string, int>();

	/// <summary>
	/// Level from which a booster store item can be bought, by store item id.
	/// An item not listed is never locked.
	/// </summary>
	public static Dictionary<string, int> BoosterStoreUnlockLevels = new Dictionary<string, int>();
}

using System;
using Match3;

/// <summary>
/// The rule of the super combos: two special tiles swapped together.
/// </summary>
public class MLPSuperComboMatchRule : SpecialTilesMatchRule
{
	/// <summary>
	/// Raised when a super combo has been created, with the type of tile it gives.
	/// </summary>
	public static event Action<SpecialTilesMatchRule, TileType> OnSuperComboCreated;
}

using System;
using System.Collections.Generic;

/// <summary>
/// The game's line island rule (creates the rays).
/// </summary>
public class MLPMatchRuleIslandLineCombo : MatchRuleIslandLineCombo
{
	/// <summary>
	/// Raised when a match of this rule has created a ray.
	/// </summary>
	public static event Action<MatchRuleBase> OnCreateRay;

	public override void RaiseMatchActions(List<DefaultTile> tiles)
	{
		bool createsSpecial = GetSpecialTileType(tiles) != TileType.NORMAL;
		base.RaiseMatchActions(tiles);
		if (createsSpecial && OnCreateRay != null)
		{
			OnCreateRay(this);
		}
	}
}

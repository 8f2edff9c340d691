using System;
using System.Collections.Generic;

/// <summary>
/// The game's island rule (creates the bombs).
/// </summary>
public class MLPMatchRuleIsland : MatchRuleIsland
{
	/// <summary>
	/// Raised when a match of this rule has created a bomb.
	/// </summary>
	public static event Action<MatchRuleBase> OnCreateBomb;

	public override void RaiseMatchActions(List<DefaultTile> tiles)
	{
		bool createsSpecial = GetSpecialTileType(tiles) != TileType.NORMAL;
		base.RaiseMatchActions(tiles);
		if (createsSpecial && OnCreateBomb != null)
		{
			OnCreateBomb(this);
		}
	}
}

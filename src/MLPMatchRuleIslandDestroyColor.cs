using System;
using System.Collections.Generic;

/// <summary>
/// The game's island rule creating the tile that destroys a colour (parasprite).
/// </summary>
public class MLPMatchRuleIslandDestroyColor : MatchRuleIsland
{
	/// <summary>
	/// Raised when a match of this rule has created a parasprite.
	/// </summary>
	public static event Action<MatchRuleBase> OnCreateParasprite;

	public override void RaiseMatchActions(List<DefaultTile> tiles)
	{
		bool createsSpecial = GetSpecialTileType(tiles) != TileType.NORMAL;
		base.RaiseMatchActions(tiles);
		if (createsSpecial && OnCreateParasprite != null)
		{
			OnCreateParasprite(this);
		}
	}
}

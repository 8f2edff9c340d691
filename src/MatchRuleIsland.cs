/// <summary>
/// A rule matching an island of tiles of the same colour; a big enough island creates a special tile.
/// </summary>
public class MatchRuleIsland : MatchRuleBase
{
	/// <summary>
	/// The special tile a match of this rule creates.
	/// </summary>
	public TileType specialTileTypeToSpawn = TileType.NORMAL;
}

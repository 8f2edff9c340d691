/// <summary>
/// An island rule for the islands in a line; the special tile created depends on the line.
/// </summary>
public class MatchRuleIslandLineCombo : MatchRuleIsland
{
	/// <summary>
	/// The special tile a match in a row creates.
	/// </summary>
	public TileType specialTileForRow = TileType.NORMAL;
}

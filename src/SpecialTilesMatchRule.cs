namespace Match3
{
	/// <summary>
	/// Base of the rules matching special tiles together.
	/// </summary>
	public class SpecialTilesMatchRule : MatchRuleBase
	{
	}
}

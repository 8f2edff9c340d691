using System;

/// <summary>
/// The game's island rule (creates the bombs).
/// </summary>
public class MLPMatchRuleIsland : MatchRuleIsland
{
	/// <summary>
	/// Raised when a match of this rule has created a bomb.
	/// </summary>
	public static event Action<MatchRuleBase> OnCreateBomb;
}

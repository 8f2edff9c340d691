using System;

/// <summary>
/// The game's line island rule (creates the rays).
/// </summary>
public class MLPMatchRuleIslandLineCombo : MatchRuleIslandLineCombo
{
	/// <summary>
	/// Raised when a match of this rule has created a ray.
	/// </summary>
	public static event Action<MatchRuleBase> OnCreateRay;
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the match rules: a rule says which groups of tiles are a match and what the match does.
/// </summary>
public class MatchRuleBase : MonoBehaviour
{
	/// <summary>
	/// Raised before the actions of a match are done.
	/// </summary>
	public static event Action<MatchRuleBase, List<DefaultTile>> OnPreMatchRuleRaised;

	/// <summary>
	/// Raised when the actions of a match are done.
	/// </summary>
	public static event Action<MatchRuleBase, List<DefaultTile>> OnMatchRuleRaised;

	/// <summary>
	/// Does the actions of a match of this rule on the matched tiles: they are destroyed.
	/// </summary>
	public virtual void RaiseMatchActions(List<DefaultTile> tiles)
	{
		if (OnPreMatchRuleRaised != null)
		{
			OnPreMatchRuleRaised(this, tiles);
		}
		foreach (DefaultTile tile in tiles)
		{
			tile.Destroy();
		}
		if (OnMatchRuleRaised != null)
		{
			OnMatchRuleRaised(this, tiles);
		}
	}
}

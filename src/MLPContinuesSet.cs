using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The continue packs offered when a level is lost, by level tier.
/// </summary>
public class MLPContinuesSet : ScriptableObject
{
	public MLPContinuePacksTier[] Tiers;

	/// <summary>
	/// Gets a copy of the continue packs of the highest tier the level has reached.
	/// </summary>
	public List<MLPContinuePack> GetContinuePacks(int level)
	{
		MLPContinuePacksTier found = null;
		if (Tiers != null)
		{
			foreach (MLPContinuePacksTier tier in Tiers)
			{
				if (tier != null && tier.MinLevel <= level && (found == null || tier.MinLevel > found.MinLevel))
				{
					found = tier;
				}
			}
		}

		List<MLPContinuePack> result = new List<MLPContinuePack>();
		if (found != null && found.Packs != null)
		{
			result.AddRange(found.Packs);
		}
		return result;
	}
}

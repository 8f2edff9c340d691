using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rewards that can be drawn (daily reward, map rewards).
/// </summary>
public class MLPRewardableFilterSet : ScriptableObject
{
	public MLPRewardableFilterItem[] items;

	/// <summary>
	/// Gets the rewards that can be won once the given level is reached.
	/// </summary>
	public List<MLPRewardableFilterItem> GetRewardableFilterItemsPerlevel(int level)
	{
		List<MLPRewardableFilterItem> result = new List<MLPRewardableFilterItem>();
		if (items != null)
		{
			foreach (MLPRewardableFilterItem item in items)
			{
				if (item != null && item.levelMin <= level)
				{
					result.Add(item);
				}
			}
		}
		return result;
	}
}

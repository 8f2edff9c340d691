using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The continue packs offered when a level is lost, by range of levels.
/// </summary>
public class MLPContinuesSet : ScriptableObject
{
	public List<MLPContinueData> Continues;

	/// <summary>
	/// Gets a copy of the continue packs of the range the level is in (empty when none is).
	/// </summary>
	public List<MLPContinuePack> GetContinuePacks(int level)
	{
		List<MLPContinuePack> result = new List<MLPContinuePack>();
		if (Continues != null)
		{
			foreach (MLPContinueData data in Continues)
			{
				if (data != null && data.Packs != null && data.LevelMin <= level && level <= data.LevelMax)
				{
					result.AddRange(data.Packs);
					break;
				}
			}
		}
		return result;
	}
}

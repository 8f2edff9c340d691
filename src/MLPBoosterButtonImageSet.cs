using System;
using UnityEngine;

/// <summary>
/// The sprites of the boosters' buttons, by booster id.
/// </summary>
[Serializable]
public class MLPBoosterButtonImageSet : ScriptableObject
{
	public MLPBoosterButtonImageData[] buttonsData;

	public MLPBoosterButtonImageData GetButtonData(string boosterId)
	{
		MLPBoosterButtonImageData result = null;

		if (boosterId != null && buttonsData != null)
		{
			for (int i = 0; i < buttonsData.Length && result == null; i++)
			{
				MLPBoosterButtonImageData data = buttonsData[i];
				if (data != null && boosterId.Equals(data.Id))
				{
					result = data;
				}
			}
		}

		return result;
	}
}

/*
 * Holds every adventure as a ScriptableObject. Init sorts the adventures by Id and then numbers
 * their zones and levels, and the lookups find an adventure or zone by id.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class MLPAdventures : ScriptableObject 
{
	public List<MLPAdventureData> content;

	public MLPAdventures(List<MLPAdventureData> content)
	{
		this.content = content;
	}

	public int Init()
	{
		// Sorting by Id through CompareTo makes level numbering follow adventure id order, not
		// list order.
		content.Sort();
		
		// Level ids are global and start at 1. For zones of 3 and 2 levels, the ids are 1 to 3,
		// then 4 to 5, and Init returns 6.
		int accu = 1;
		
		for (int i = 0; i < content.Count; i++)
		{
			MLPAdventureData MLPAdventureData = content[i];
			
			int zoneId = 0;
			if (MLPAdventureData.Zones != null)
			{
				foreach (MLPAdventureZoneData zone in MLPAdventureData.Zones)
				{
					zone.Id = zoneId;
					zone.AdventureId = MLPAdventureData.Id;
					zoneId++;

					for (int j = 0; j < zone.NumLevels; j++)
					{
						MLPLevelData levelData = zone.Levels[j];
						
						levelData.Id = accu;
						levelData.Adventure = MLPAdventureData.Id;
						levelData.Zone = zone.Id;
						
						accu++;
					}
				}
			}
		}
		
		// The return value is one more than the last id given out, which is the total level count
		// plus one.
		return accu;
	}

	public MLPAdventureData GetAdventure (int adventureId)
	{
		MLPAdventureData result = null;
		
		if (content != null)
		{
			for (int i = 0, count = content.Count; i < count; i++)
			{
				MLPAdventureData adventure = content[i];
				if (adventure.Id == adventureId)
				{
					result = adventure;
					break;
				}
			}
		}
		
		return result;
	}
	
	public MLPAdventureZoneData GetZone (int adventureId, int zoneId)
	{
		MLPAdventureZoneData result = null;
		
		MLPAdventureData adventure = GetAdventure(adventureId);
		if (adventure != null)
		{
			result = adventure.GetZone (zoneId);
		}
		
		return result;
	}
}

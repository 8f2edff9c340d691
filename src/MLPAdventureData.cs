/*
 * Describes one adventure as serialized data: resource paths, sound settings and an ordered list
 * of zones. Each aggregate (level count, stars, locked levels, first and last level id) loops over
 * the zones and asks each zone. CompareTo orders adventures by Id, which lets a list of them be
 * sorted.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MLPAdventureData : System.IComparable 
{
	public const string ADVENTURES_RES_FOLDER = "Adventures/";
	public const string MUSIC_RES_FOLDER = "Sounds/Music/";
	
	public int Id;
	public List <MLPAdventureZoneData> Zones;
	public string PrefabAdventure;
	public int MinStars;
	public MLPSoundTrackStatusManager AdventureSoundTrack;
	public string MapBackgroundMusicName;

	public string GetAdventurePath()
	{
		return ADVENTURES_RES_FOLDER + PrefabAdventure;
	}

	public string GetBackgroundMusicPath()
	{
		return MUSIC_RES_FOLDER + MapBackgroundMusicName;
	}
	
	public int NumLevels()
	{
		int result = 0;
		
		if (Zones != null)
		{
			foreach (MLPAdventureZoneData zone in Zones)
			{
				result += zone.NumLevels;
			}
		}
		
		return result;
	}
	
	public int GetLastLevelIndex()
	{
		int result = -1;
		
		if (Zones != null)
		{
			// Needs at least one zone, and a last zone with at least one level. Returns -1 only
			// when Zones or the entries read are null.
			MLPAdventureZoneData lastZone = Zones[Zones.Count - 1];
			
			if (lastZone != null)
			{
				MLPLevelData lastLevel = lastZone.Levels[lastZone.NumLevels - 1];
				
				if (lastLevel != null)
				{
					return lastLevel.Id;
				}
			}
		}
		
		return result;
	}
	
	public int GetFirstLevelIndex()
	{
		int result = -1;
		
		if (Zones != null)
		{
			// Reads the first level of the first zone. Both must exist, and nulls give -1.
			MLPAdventureZoneData lastZone = Zones[0];
			
			if (lastZone != null)
			{
				MLPLevelData lastLevel = lastZone.Levels[0];
				
				if (lastLevel != null)
				{
					return lastLevel.Id;
				}
			}
		}
		
		return result;
	}
	
	public int CurrentStars()
	{
		int result = 0;
		
		if (Zones != null)
		{
			foreach (MLPAdventureZoneData zone in Zones)
			{
				result += zone.CurrentStars();
			}
		}
		
		return result;
	}
	
	public int TotalStars()
	{
		int result = 0;
		
		if (Zones != null)
		{
			foreach (MLPAdventureZoneData zone in Zones)
			{
				result += zone.TotalStars();
			}
		}
		
		return result;
	}
	
	public MLPAdventureZoneData GetZone (int zoneId)
	{
		MLPAdventureZoneData result = null;
		
		if (Zones != null)
		{
			for (int i = 0, count = Zones.Count; i < count; i++)
			{
				MLPAdventureZoneData zone = Zones[i];
				if (zone.Id == zoneId)
				{
					result = zone;
					break;
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Always returns a list, empty when nothing is locked. Zones that return null are skipped.
	/// </summary>
	public List<MLPLevelData> GetLockedLevels ()
	{
		List<MLPLevelData> result = new List<MLPLevelData>();
		
		if (Zones != null)
		{
			foreach (MLPAdventureZoneData zone in Zones)
			{
				List <MLPLevelData> lockedLevels = zone.GetLockedLevels();
				if (lockedLevels != null)
				{
					if (result == null)
					{
						result = new List<MLPLevelData>();
					}
					
					result.AddRange(lockedLevels);
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Null and non-adventure objects compare as smaller and return 1. Two adventures order by
	/// ascending Id.
	/// </summary>
	public int CompareTo(object obj) 
	{
		if( obj == null )
		{
			return 1;
		}
		
	    MLPAdventureData otherAdventure = obj as MLPAdventureData;
	    if (otherAdventure != null)
		{
	        return Id.CompareTo(otherAdventure.Id);
		}
	    else
		{
	        return 1;
		}
	}
}

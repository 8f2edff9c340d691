/*
 * Holds one zone's serialized level list and resource names. It answers queries about the zone's
 * levels (locked ones, lookup by id, stars, id range) and about friends placed on them by the
 * social manager. Player progress and level details come from singleton managers, not from this
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MLPAdventureZoneData
{
	/// <summary>
	/// Id and AdventureId are assigned by MLPAdventures.Init rather than edited in the Inspector.
	/// </summary>
	[HideInInspector]
	public int Id;
	[HideInInspector]
	public int AdventureId;
	
	public string Name;
	public List<MLPLevelData> Levels;
	public string BannerImageName;
	public GameObject Blocker;

	public string GameBackgroundName;
	public MLPSoundTrackStatusManager ZoneSoundTrack;

	public string GetBannerImagePath()
	{
		if (!string.IsNullOrEmpty(BannerImageName))
		{
			return "Vertical Map/BannerImages/" + BannerImageName;
		}
		
		return string.Empty;
	}
	
	public string GetBackgroundPath()
	{
		string result = string.Empty;
		
		if (!string.IsNullOrEmpty(GameBackgroundName))
		{
			result = "Backgrounds/" + GameBackgroundName;
		}
		
		return result;
	}
	
	/// <summary>
	/// Returns null, not an empty list, when no level is locked.
	/// </summary>
	public List<MLPLevelData> GetLockedLevels()
	{
		List<MLPLevelData> result = null;
		
		if (Levels != null)
		{
			foreach (MLPLevelData level in Levels)
			{
				if (level.IsLockedLevel)
				{
					if (result == null)
					{
						result = new List<MLPLevelData>();
					}
					
					result.Add(level);
				}
			}
		}
		
		return result;
	}
	
	public MLPLevelData GetLevel (int levelId)
	{
		MLPLevelData result = null;
		
		// NumLevels is 0 when Levels is null, so this check also guards the loop below.
		if (NumLevels > 0)
		{
			bool found = false;
			for (int i = 0, count = Levels.Count; i < count && !found; i++)
			{
				MLPLevelData level = Levels[i];
				if (level.Id == levelId)
				{
					result = level;
					found = true;
				}
			}
		}
		
		return result;
	}
	
	public int TotalStars()
	{
		// Each level is worth at most three stars.
		return NumLevels  * 3;
	}
	
	public int CurrentStars()
	{
		int result = 0;
		
		if (NumLevels > 0)
		{
			foreach (MLPLevelData level in Levels)
			{
				int levelId = level.Id;
				
				result += Singleton<MLPPlayerManager>.Instance.GetLevelStars(levelId);
			}
		}
		
		return result;
	}

	/// <summary>
	/// Returns 0 when there are no levels.
	/// </summary>
	public int GetMaxLevelId()
	{
		int result = 0;
		
		if (Levels != null)
		{
			foreach (MLPLevelData level in Levels)
			{
				int levelId = level.Id;
				
				if (levelId > result)
				{
					result = levelId;
				}
			}
		}
		
		return result;
	}

	public int GetMinLevelId()
	{
		int result = 0;

		// Assumes the ids are contiguous: a max id of 25 with 10 levels gives 16.
		result = GetMaxLevelId () - NumLevels + 1;

		return result;
	}

	public bool MustShowActualLevel (int levelID)
	{
		MLPLevelData level = MLPLevelManager.Instance.GetLevelInfo(levelID);
		
		if (level != null)
		{
			return level.showActualLevel;
		}
		else
		{
			Debug.LogError ("************************************************");
			Debug.LogError ("MustShowActualLevel don't have MLPLevelData for " + levelID);
			Debug.LogError ("************************************************");
		}

		// Missing level data falls back to showing the level, after the error is logged.
		return true;
	}

	public List<MLPSocialPlayer> GetZoneFriends()
	{
		List<MLPSocialPlayer> result = null;
		
		// Uses the fake network unless the player is logged in to Facebook.
		MLPSocialNetwork socialNetwork = MLPSocialNetwork.Facebook;
		
		if (!Singleton<MLPSocialManager>.Instance.IsLoggedIn (socialNetwork))
		{
			socialNetwork = MLPSocialNetwork.FakeNetwork;
		}
		
		// Returns null when the zone has no levels. A friend returned for several levels is added
		// once per level.
		if (Levels != null && Levels.Count > 0)
		{
			result = new List<MLPSocialPlayer>();
			foreach (MLPLevelData level in Levels)
			{
				List<MLPSocialPlayer> friendsForLevel = Singleton<MLPSocialManager>.Instance.GetLevelFriendsMaxScore (socialNetwork, level.Id);
				if (friendsForLevel != null && friendsForLevel.Count > 0)
				{
					result.AddRange (friendsForLevel);
				}
			}
		}
		
		return result;
	}
	
	public List<MLPSocialPlayer> GetLevelFriends(int levelId)
	{
		List<MLPSocialPlayer> result = null;
		
		List<MLPSocialPlayer> zoneFriends = GetZoneFriends();
		if (zoneFriends != null && zoneFriends.Count > 0)
		{
			result = new List<MLPSocialPlayer>();
			foreach (MLPSocialPlayer friend in zoneFriends)
			{
				// Keeps only friends whose last completed level is the requested one.
				int friendLevel = friend.PlayerData.GetLastCompletedLevel().Id;
				
				if (levelId == friendLevel)
				{
					result.Add(friend);
				}
			}
		}
		
		return result;
	}
	
	public int NumLevels 
	{
		get
		{
			return Levels != null ? Levels.Count : 0;
		}
	}
}

/*
 * Holds a player's saved state and converts it to and from a SimpleJSON object: profile names,
 * lives and money, settings, completed levels, owned items grouped by type, map rewards and
 * assorted flags. A new profile comes from Init, optionally followed by AddExtraInfo to seed
 * starter items. A saved one comes from the static FromJson, which builds the object without
 * calling Init. FromJson then routes levels, items and map rewards through AddCompletedLevel,
 * AddItem and AddMapReward, so repeated ids merge. ToJson writes scalar values as strings, which
 * FromJson parses back with AsInt, AsBool, AsFloat or Convert.ToUInt64. Levels stay sorted by Id,
 * so the last entry serves as the last completed level and sets LastPlayedLevelId.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using SmartLocalization;
using UnityEngine;

[Serializable]
public class MLPPlayerData
{
	//------------------------------------------
	// NODES
	//------------------------------------------
	public const string NODE_NAME = "name";
	/// <summary>
	/// Each key is used by both FromJson and ToJson. Renaming one changes the saved format, and
	/// data saved under the old key then loads as the field's default value.
	/// </summary>
	public const string NODE_FIRST_NAME = "first_name";
	public const string NODE_LAST_NAME = "last_name";
	public const string NODE_LIVES = "lives";
	public const string NODE_MONEY = "money";
	public const string NODE_LEVELS = "levels";
	public const string NODE_SETTING = "settings";
	public const string NODE_ITEMS = "items";
	public const string NODE_MAX_LIVES = "maxLives";
	public const string NODE_TIME_LIVES = "timeBetweenLives";
	public const string NODE_AVATAR_URL = "avatarUrl";
	public const string NODE_AVATAR = "avatar";
	public const string NODE_FB_USER = "fb_user";
	public const string NODE_DAILY_USER = "dailyreward_user";
	public const string NODE_GPS_USER = "gps_user";
	public const string NODE_GC_USER = "gc_user";
	public const string NODE_FACEBOOK_FIRST_CONNECTION = "facebook_first_connection";
	public const string NODE_BASE_BORDER = "base_border";
	public const string NODE_LEGAL_ADVICE_AGREED = "legal_advice_agreed";
	public const string PREF_LEGAL_ADVICE_AGREED = "pref_legal_advice_agreed";
	public const string PREF_FACEBOOK_FIRST_CONNECTION = "pref_facebook_first_connection";
	public const string NODE_SCORE_INFINITE_MODE = "pref_score_infinite_mode";
	public const string PREF_POWERUPS_UNLOCKED = "pref_powerups_unlocked";
	public const string PREF_MORELIVES_UNLOCKED = "pref_morelives_unlocked";
	public const string PREF_STARTERPACK_UNLOCKED = "pref_starterpack_unlocked";
	public const string PREF_PLAYERDATA_VERSION = "pref_playerdata_version";
	public const string PREF_PREV_STARS = "pref_prev_stars";
	public const string NODE_MAPREWARDS = "map_rewards";

	//------------------------------------------
	// ATTRIBUTES
	//------------------------------------------

	// GENERIC KEY
	public const string YOU_KEY = "UI_BEAT_FRIEND_YOU";
		
	/// <summary>
	/// Backing field for Lives; assign through the property so the 0 to MaxLives clamp applies, as
	/// Init and FromJson both do.
	/// </summary>
	protected int lives;
	
	/// <summary>
	/// Backing field for Money; the property clamps only at zero and has no upper bound.
	/// </summary>
	protected int money;
	
	public string Name;
	
	public string FirstName;
	
	public string LastName;
	
	/// <summary>
	/// Upper bound for the Lives setter. Lowering it later does not re-clamp the current lives
	/// value; only the next assignment to Lives does.
	/// </summary>
	public int MaxLives;
	
	public int TimeBetweenLives;
	
	public string Avatar;
	
	public bool IsFBUser;
	public bool IsGPSUser;
	public bool IsGCUser;
	public bool firstDailyReward;
	
	public bool LegalAdviceAgreed;
	
	/// <summary>
	/// Not serialized. Init, FromJson and LoadLevelsFromJson set it to the Id of the last,
	/// highest-Id level, and leave it unchanged when there are no levels.
	/// </summary>
	public int LastPlayedLevelId;
	
	public bool FacebookFirstConnection;
	
	public int BaseBorder;
	public float Score_InfiniteMode;
	
	public bool PowerUps_Unlocked;
	public bool MoreLives_Unlocked;
	public bool StarterPack_Unlocked;
	
	/// <summary>
	/// Written by ToJson as a decimal string and parsed back with Convert.ToUInt64.
	/// </summary>
	public UInt64 PlayerData_Version;
	
	public List<MLPMapRewardPlayerData> MapRewards;

	/// <summary>
	/// Neither FromJson nor ToJson reads or writes this field.
	/// </summary>
	public DateTime installDate;

	/// <summary>
	/// Kept in ascending Id order when filled through AddCompletedLevel, which sorts after each
	/// insert; GetLastCompletedLevel relies on that order.
	/// </summary>
	protected List<MLPPlayerLevelData> levelsData;

	protected MLPSettingsData settings;

	/// <summary>
	/// Owned items grouped by type, null until Init or FromJson runs. While it is null, AddItem
	/// does nothing, the lookups return null, false or -1, and AddExtraInfo throws.
	/// </summary>
	protected Dictionary<MLPItemDataType, List<MLPItemData>> items;
	//------------------------------------------
	// GETTERS / SETTERS
	//------------------------------------------	

	public List<MLPPlayerLevelData> LevelsData
	{
		// Returns the live list, so entries added by callers bypass the sorting that
		// AddCompletedLevel applies.
		get
		{
			return levelsData;
		}
	}
	
	public int Lives 
	{ 
		get
		{
			return lives;
		}
		
		set
		{
			// Stores first, then clamps. With MaxLives 5, assigning 7 gives 5 and assigning -2
			// gives 0; while MaxLives is still 0, every assignment ends at 0.
			lives = value;

			// Check the limits
			if (lives < 0)
			{
				lives = 0;
			}
			
			if (lives > MaxLives)
			{
				lives = MaxLives;
			}
		}
	}
	
	public int Money
	{ 
		get
		{
			return money;
		}
		
		set
		{
			// Example: assigning -5 stores 0, while any positive amount is kept as is.
			money = value;
			
			// Check the limits
			if (money < 0)
			{
				money = 0;
			}
		}
	}

	public MLPSettingsData Settings
	{
		get
		{
			// Creates default settings on first access, so this getter never returns null, even
			// after FromJson or UpdateSettings left the field null.
			if (settings == null)
			{
				settings = new MLPSettingsData();
			}
			return settings;
		}
	}

	public Dictionary<MLPItemDataType, List<MLPItemData>> Items
	{
		get
		{
			// Returns the dictionary itself, or null before Init or FromJson has run.
			return items;
		}
	}

	//------------------------------------------
	// GENERIC METHODS
	//------------------------------------------
	
	public MLPPlayerData()
	{
	}

	/// <summary>
	/// Resets every field to a new-player profile with an empty item dictionary; starter items are
	/// added only by a later AddExtraInfo call.
	/// </summary>
	public virtual void Init()
	{
		// Name takes the localized text for YOU_KEY, and FirstName copies it.
		Name = LanguageManager.Instance.GetTextValue(YOU_KEY);
		FirstName = Name;
		LastName = string.Empty;

		// MaxLives must be set before Lives. On a freshly constructed object MaxLives is 0, so
		// assigning 5 lives first would be clamped to 0.
		MaxLives = 5;
		Lives = 5;
		Money = 10;
		TimeBetweenLives = 1800;
		PlayerData_Version = 0;
		levelsData = new List<MLPPlayerLevelData>();
		settings = new MLPSettingsData();
		items = new Dictionary<MLPItemDataType, List<MLPItemData>>();
		BaseBorder = -1;
		Avatar = null;

		IsFBUser = false;
		firstDailyReward = true;
		IsGPSUser = false;
		IsGCUser = false;

		MLPPlayerLevelData level = GetLastCompletedLevel();
		if (level != null)
		{
			LastPlayedLevelId = level.Id;
		}
		
		PowerUps_Unlocked = false;
		StarterPack_Unlocked = false;
		MoreLives_Unlocked = false;

		MapRewards = new List<MLPMapRewardPlayerData>();
	}

	/// <summary>
	/// Seeds three of each PowerUp and Booster store item that is not rewardable. Dictionary.Add
	/// throws if a PowerUp or Booster list already exists, so a second call, or a call after
	/// loading data that holds those types, throws.
	/// </summary>
	public void AddExtraInfo()
	{
		List<MLPItemData> powerUps = new List<MLPItemData>();
		List<MLPStoreItemData> powerUpsData = MLPStoreManager.Instance.GetItemsByType(MLPStoreItemType.PowerUp);
		foreach(MLPStoreItemData itemData in powerUpsData)
		{
			if (!itemData.IsRewardable)
			{
				powerUps.Add(new MLPItemData(itemData.Id, MLPItemDataType.PowerUp, 3));
			}
		}
		// The list is added even when empty, so GetPowerUps then returns an empty list instead of
		// null.
		items.Add(MLPItemDataType.PowerUp, powerUps);

		List<MLPItemData> boosters = new List<MLPItemData>();
		List<MLPStoreItemData> boostersData = MLPStoreManager.Instance.GetItemsByType(MLPStoreItemType.Booster);
		foreach(MLPStoreItemData itemData in boostersData)
		{
			if (!itemData.IsRewardable)
			{
				boosters.Add(new MLPItemData(itemData.Id, MLPItemDataType.Booster, 3));
			}
		}
		items.Add(MLPItemDataType.Booster, boosters);
	}

	/// <summary>
	/// Returns null for null input. The object comes from the bare constructor, not Init, so a
	/// missing key leaves the C# default (null strings, 0 for numbers, false for flags) rather than
	/// Init's values.
	/// </summary>
	public static MLPPlayerData FromJson(JSONNode jsonData)
	{
		MLPPlayerData data = null;
		if (jsonData != null)
		{
			data = new MLPPlayerData();

			// Name
			JSONNode nameNode = jsonData[NODE_NAME];
			if (nameNode != null)
			{
				data.Name = (string)nameNode;
			}

			// First name
			JSONNode firstNameNode = jsonData[NODE_FIRST_NAME];
			if (firstNameNode != null)
			{
				data.FirstName = (string)firstNameNode;
			} 
			else
			{
				// Without a first_name key, FirstName falls back to Name, which may itself be
				// null.
				data.FirstName = data.Name;
			}
			
			// Last name
			JSONNode lastNameNode = jsonData[NODE_LAST_NAME];
			if (lastNameNode != null)
			{
				data.LastName = (string)lastNameNode;
			}
	
			// Max Lives
			JSONNode maxLivesNode = jsonData[NODE_MAX_LIVES];
			// MaxLives is read before Lives so the Lives setter clamps against the saved maximum.
			// For example, lives 7 with maxLives 5 loads as 5, and a missing maxLives makes any
			// lives value load as 0.
			if (maxLivesNode != null)
			{
				data.MaxLives = maxLivesNode.AsInt;
			}

			// Lives
			JSONNode livesNode = jsonData[NODE_LIVES];
			if (livesNode != null)
			{
				data.Lives = livesNode.AsInt;
			}

			// Time
			JSONNode timeNode = jsonData[NODE_TIME_LIVES];
			if (timeNode != null)
			{
				data.TimeBetweenLives = timeNode.AsInt;
			}

			// Money
			JSONNode moneyNode = jsonData[NODE_MONEY];
			if (moneyNode != null)
			{
				data.Money = moneyNode.AsInt;
			}

			// Levels
			LoadLevelsFromJson(data, jsonData);

			// Settings
			JSONNode setttingsNode = jsonData[NODE_SETTING];
			// MLPSettingsData.FromJson gives null for a null node; the Settings getter then
			// supplies defaults on first use.
			data.settings = MLPSettingsData.FromJson(setttingsNode);

			// Items
			data.items = new Dictionary<MLPItemDataType, List<MLPItemData>>();
			JSONNode itemNode = jsonData[NODE_ITEMS];
			if (itemNode != null)
			{
				JSONArray itemArray = itemNode.AsArray;
				if (itemArray != null && itemArray.Count > 0)
				{
					data.items = new Dictionary<MLPItemDataType, List<MLPItemData>>();
					
					for (int i = 0, count = itemArray.Count; i < count; i++)    
					{
						JSONNode jsonNode = itemArray[i];
						
						MLPItemData item =  MLPItemData.FromJson(jsonNode);
						if (item != null) 
						{
							// AddItem groups each item by its own Type and merges repeated ids by
							// summing their counts.
							data.AddItem(item);
						}
					}
				}
			}

			// Avatar url
			JSONNode avatarNode = jsonData[NODE_AVATAR];
			if (avatarNode != null)
			{
				data.Avatar = (string)avatarNode;
			}

			// FB User
			JSONNode fbUserNode = jsonData[NODE_FB_USER];
			if (fbUserNode != null)
			{
				data.IsFBUser = fbUserNode.AsBool;
			}

			// dailyreward User
			JSONNode dailyRewardNode = jsonData[NODE_DAILY_USER];
			if (dailyRewardNode != null)
			{
				data.firstDailyReward = dailyRewardNode.AsBool;
			}

			// GPS User
			JSONNode gpsUserNode = jsonData[NODE_GPS_USER];
			if (gpsUserNode != null)
			{
				data.IsGPSUser = gpsUserNode.AsBool;
			}

			// GC User
			JSONNode gcUserNode = jsonData[NODE_GC_USER];
			if (gcUserNode != null)
			{
				data.IsGCUser = gcUserNode.AsBool;
			}

			MLPPlayerLevelData levelInfo = data.GetLastCompletedLevel();
			if (levelInfo != null)
			{
				data.LastPlayedLevelId = levelInfo.Id;
			}

			// Legal advice
			JSONNode legalAdviceAgreedNode = jsonData[NODE_LEGAL_ADVICE_AGREED];
			if (legalAdviceAgreedNode != null)
			{
				data.LegalAdviceAgreed = legalAdviceAgreedNode.AsBool;
			}
			
			// First facebook connection
			JSONNode facebookFirstConnectionNode = jsonData[NODE_FACEBOOK_FIRST_CONNECTION];
			if (facebookFirstConnectionNode != null)
			{
				data.FacebookFirstConnection = facebookFirstConnectionNode.AsBool;
			}
			
			// Base border
			JSONNode baseborderNode = jsonData[NODE_BASE_BORDER];
			if (baseborderNode != null)
			{
				data.BaseBorder = baseborderNode.AsInt;
			}
			
			// Score Infinite Mode
			JSONNode scoreInfiniteModeNode = jsonData[NODE_SCORE_INFINITE_MODE];
			if (scoreInfiniteModeNode != null)
			{
				data.Score_InfiniteMode = scoreInfiniteModeNode.AsFloat;
			}
			
			// PowerUps unlocked
			JSONNode powerupsUnlockedNode = jsonData[PREF_POWERUPS_UNLOCKED];
			if (powerupsUnlockedNode != null)
			{
				data.PowerUps_Unlocked = powerupsUnlockedNode.AsBool;
			}
			
			// MoreLives unlocked
			JSONNode moreLivesUnlockedNode = jsonData[PREF_MORELIVES_UNLOCKED];
			if (moreLivesUnlockedNode != null)
			{
				data.MoreLives_Unlocked = moreLivesUnlockedNode.AsBool;
			}
			
			// StarterPack unlocked
			JSONNode starterPackUnlockedNode = jsonData[PREF_STARTERPACK_UNLOCKED];
			if (starterPackUnlockedNode != null)
			{
				data.StarterPack_Unlocked = starterPackUnlockedNode.AsBool;
			}
			
			// Player data version
			JSONNode playerDataVersionNode = jsonData[PREF_PLAYERDATA_VERSION];
			if (playerDataVersionNode != null)
			{
				Debug.Log("[MLPPlayerData] playerDataVersionNode: " + (string)playerDataVersionNode);
				// A non-numeric or negative version string makes Convert.ToUInt64 throw, which
				// aborts the whole load. ToJson writes a plain decimal, so 42 round-trips as the
				// string 42.
				data.PlayerData_Version = Convert.ToUInt64((string)playerDataVersionNode);
				Debug.Log("[MLPPlayerData] playerDataVersionNode parse: " + data.PlayerData_Version);
			}


			// Map rewards
			LoadMapRewardsFromJson(data, jsonData);

		}
		return data;
	}
	
	/// <summary>
	/// Replaces levelsData only when the levels array is present and non-empty; otherwise the
	/// current list is kept. Each level goes through AddCompletedLevel, so saved ids 3, 1, 2 load
	/// as 1, 2, 3 and LastPlayedLevelId becomes 3.
	/// </summary>
	public static void LoadLevelsFromJson(MLPPlayerData data, JSONNode jsonData)
	{
		if (data != null && jsonData != null)
		{
			// Levels
			JSONNode levelNode = jsonData[NODE_LEVELS];
			if (levelNode != null)
			{
				JSONArray levelArray = levelNode.AsArray;
				if (levelArray != null && levelArray.Count > 0)
				{
					data.levelsData = new List<MLPPlayerLevelData>();

					for (int i = 0, count = levelArray.Count; i < count; i++)    
					{
						JSONNode jsonNode = levelArray[i];

						MLPPlayerLevelData level =  MLPPlayerLevelData.FromJson(jsonNode);
						if (level != null) 
						{
							data.AddCompletedLevel(level);
						}
					}
				}
			}

			// Search last active level
			MLPPlayerLevelData levelInfo = data.GetLastCompletedLevel();
			if (levelInfo != null)
			{
				data.LastPlayedLevelId = levelInfo.Id;
			}
		}
	}

	/// <summary>
	/// Parses a JSON string and merges its levels through LoadLevelsFromJson; null or empty strings
	/// are ignored.
	/// </summary>
	public static void UpdateLevelsFromJson(MLPPlayerData data, string jsonData)
	{
		if (data != null && !string.IsNullOrEmpty(jsonData))
		{
			JSONNode jsonNode = JSON.Parse(jsonData);
			LoadLevelsFromJson(data, jsonNode);
		}
	}

	/// <summary>
	/// Returns an empty string when there are no levels. Otherwise it returns an object holding
	/// only the levels array, in the shape LoadLevelsFromJson reads.
	/// </summary>
	public static string GetLevelsJson(MLPPlayerData data)
	{
		string json = string.Empty;
		if (data != null && data.LevelsData != null && data.LevelsData.Count > 0)
		{
			JSONClass jsonData = new JSONClass();
			for (int i = 0, count = data.LevelsData.Count; i < count; i++)    
			{
				MLPPlayerLevelData level = data.LevelsData[i];
				// Each level is serialized and then reparsed so it can be appended as a node under
				// the levels key.
				JSONNode node = JSONNode.Parse(level.ToJson());
				
				// Add level to data dictionary
				jsonData[NODE_LEVELS].Add(node);
			}
			
			json = jsonData.ToString();
		}

		return json;
	}

	/// <summary>
	/// Writes scalars as strings, with bools as True or False, which FromJson reads back.
	/// LastPlayedLevelId and installDate are not written; LastPlayedLevelId is rebuilt from levels
	/// on load. Passing false leaves the levels out.
	/// </summary>
	public string ToJson(bool includeLevels = true)
	{
		string json = null;
        JSONClass jsonData = new JSONClass();

		if (Name != null)
		{
			jsonData[NODE_NAME] = Name;
		}

		if (FirstName != null) 
		{
			jsonData[NODE_FIRST_NAME] = FirstName;
		} 
		else 
		{
			// A null FirstName is written as Name, matching the fallback in FromJson.
			jsonData[NODE_FIRST_NAME] = Name;
		}

		if (LastName != null) 
		{
			jsonData[NODE_LAST_NAME] = LastName;
		}

		jsonData[NODE_LIVES] = Lives.ToString();
		jsonData[NODE_MAX_LIVES] = MaxLives.ToString();
		jsonData[NODE_TIME_LIVES] = TimeBetweenLives.ToString();
		jsonData[NODE_MONEY] = Money.ToString();
		
		// Reading Settings creates default settings when none exist, so a settings object is
		// always written.
		if (Settings != null)
		{
			jsonData[NODE_SETTING] = JSONNode.Parse(Settings.ToJson());
		}
		
		if (includeLevels && LevelsData != null && LevelsData.Count > 0)
		{
			for (int i = 0, count = LevelsData.Count; i < count; i++)    
			{
				MLPPlayerLevelData level = LevelsData[i];
				JSONNode node = JSONNode.Parse(level.ToJson());

				// Add level to data dictionary
				jsonData[NODE_LEVELS].Add(node);
			}
		}

		if (items != null && items.Count > 0)
		{
			// All item lists are flattened into one items array; each item's own Type regroups
			// them when FromJson calls AddItem.
			foreach (MLPItemDataType type in items.Keys)
			{
				List<MLPItemData> list = items[type];
				foreach(MLPItemData item in list)
				{
					JSONNode node = JSONNode.Parse(item.ToJson());
					
					// Add item to data dictionary
					jsonData[NODE_ITEMS].Add(node);
				}
			}
		}

		if (Avatar != null)
		{
			jsonData[NODE_AVATAR] = Avatar;
		}
		
		jsonData[NODE_FB_USER] = IsFBUser.ToString();
		jsonData[NODE_DAILY_USER] = firstDailyReward.ToString();
		jsonData[NODE_GPS_USER] = IsGPSUser.ToString();
		jsonData[NODE_GC_USER] = IsGCUser.ToString();
		jsonData[NODE_LEGAL_ADVICE_AGREED] = LegalAdviceAgreed.ToString();
		jsonData[NODE_FACEBOOK_FIRST_CONNECTION] = FacebookFirstConnection.ToString();
		jsonData[NODE_BASE_BORDER] = BaseBorder.ToString();
		jsonData[NODE_SCORE_INFINITE_MODE] = Score_InfiniteMode.ToString();
		jsonData[PREF_POWERUPS_UNLOCKED] = PowerUps_Unlocked.ToString();
		jsonData[PREF_MORELIVES_UNLOCKED] = MoreLives_Unlocked.ToString();
		jsonData[PREF_STARTERPACK_UNLOCKED] = StarterPack_Unlocked.ToString();
		jsonData[PREF_PLAYERDATA_VERSION] = PlayerData_Version.ToString();

		// Map rewards
		if (MapRewards != null && MapRewards.Count > 0)
		{
			// Map rewards are written only when there are some. Loading data without this key
			// leaves MapRewards null until AddMapReward creates it.
			for (int i = 0, count = MapRewards.Count; i < count; i++)    
			{
				MLPMapRewardPlayerData level = MapRewards[i];
				JSONNode node = JSONNode.Parse(level.ToJson());

				// Add map reward to data dictionary
				jsonData[NODE_MAPREWARDS].Add(node);
			}
		}
		
		json = jsonData.ToString();

		return json;
	}

	/// <summary>
	/// Works like GetLevelsJson, but with no levels it returns the serialized empty object rather
	/// than an empty string.
	/// </summary>
	public virtual string GetProgress()
	{
		string json = null;
        JSONClass jsonData = new JSONClass();

		if (LevelsData != null && LevelsData.Count > 0)
		{
			for (int i = 0, count = LevelsData.Count; i < count; i++)    
			{
				MLPPlayerLevelData level = LevelsData[i];
				JSONNode node = JSONNode.Parse(level.ToJson());

				// Add level to data dictionary
				jsonData[NODE_LEVELS].Add(node);
			}
		}

		json = jsonData.ToString();

		return json;
	}

	/// <summary>
	/// Inserts a new Id or hands an existing one to UpdateLevel, then sorts by Id through
	/// MLPPlayerLevelData.CompareTo, so the list stays ascending whatever the arrival order. A null
	/// level is ignored, but the list is still created.
	/// </summary>
	public virtual void AddCompletedLevel(MLPPlayerLevelData level)
	{
		if (levelsData == null)
		{
			levelsData = new List<MLPPlayerLevelData>();
		}

		if (level != null)
		{
			if (GetLevel(level.Id) == null)
			{
				levelsData.Add(level);
			}
			else
			{
				UpdateLevel(level);
			}

			levelsData.Sort();
		}
	}

	/// <summary>
	/// Finds the entry with List.Contains and IndexOf, which compare by Equals rather than by Id as
	/// GetLevel does. When no entry matches, nothing changes.
	/// </summary>
	public virtual void UpdateLevel(MLPPlayerLevelData level)
	{
		if (levelsData != null && levelsData.Contains(level))
		{
			int index = levelsData.IndexOf(level);
			levelsData[index] = level;
		}
	}

	/// <summary>
	/// Linear search that returns the first level with this Id, or null when there is none or the
	/// list is null.
	/// </summary>
	public virtual MLPPlayerLevelData GetLevel(int levelId)
	{
		MLPPlayerLevelData foundLevel = null;
		if (levelsData != null)
		{
			bool found = false;
			for (int i = 0, count = levelsData.Count; i < count && !found; i++)    
			{
				MLPPlayerLevelData level = levelsData[i];
				if (level.Id == levelId)
				{
					foundLevel = level;
					found = true;
				}
			}
		}

		return foundLevel;
	}

	/// <summary>
	/// Returns the last entry, which under the ascending sort has the highest Id. For example,
	/// levels added as 5 then 2 sort to 2, 5 and give 5. Returns null when there are no levels.
	/// </summary>
	public virtual MLPPlayerLevelData GetLastCompletedLevel()
	{
		MLPPlayerLevelData foundLevel = null;
		if (LevelsData != null && LevelsData.Count > 0)
		{
			foundLevel = LevelsData[LevelsData.Count - 1];
		}

		return foundLevel;
	}

	public virtual void UpdateSettings(MLPSettingsData settings)
	{
		// Replaces the settings reference; passing null makes the Settings getter create defaults
		// on its next read.
		this.settings = settings;
	}

    /// <summary>
	/// Adds an item of a type
	/// It checks if it already exists than updates the count
	/// </summary>
	/// <param name="item"></param>
	public virtual void AddItem(MLPItemData item)
	{
		// Does nothing until items exists. A type seen for the first time gets a new list holding
		// this same item instance.
		if (items != null && item != null)
		{
			MLPItemDataType type = item.Type;
			
			if (items.ContainsKey(type))
			{
				UpdateItemCount(type, item);
			}
			else
			{
				List<MLPItemData> list = new List<MLPItemData>();
				
				list.Add(item);
				
				items.Add(type, list);
			}
		}
	}

	/// <summary>
	/// Tries each type in dictionary order and stops at the first one whose removal succeeds, so at
	/// most one unit is taken.
	/// </summary>
	public virtual bool RemoveItem(string id)
	{
		bool result = false;
		if (items != null && id != null)
		{
			foreach(MLPItemDataType type in items.Keys)
			{
				if (RemoveItem(type, id))
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	public virtual bool RemoveItem(MLPItemDataType type, string id)
	{
		bool result = false;
		if (items != null && id != null && items.ContainsKey(type))
		{
			List<MLPItemData> list = items[type];
			if (list != null)
			{
				// GetItem searches every type, not only this type's list.
				MLPItemData item = GetItem(id);
				if (item != null)
				{
					// A count of 3 becomes 2 and returns true. A count of 1 or less drops the
					// entry, returning whether List.Remove found it in this type's list.
					if (item.Count <= 1)
					{
						result = list.Remove(item);
					}
					else
					{
						item.Count--;
						result = true;
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Get the list of <see cref="MLPItemData"/> boosters
	/// </summary>
	/// <returns>The List of <see cref="MLPItemData"/> boosters.</returns>
	public virtual List<MLPItemData> GetBoosters()
	{
		return GetItemsByType(MLPItemDataType.Booster);
	}
	
	/// <summary>
	/// Get the list of <see cref="MLPItemData"/> power ups
	/// </summary>
	/// <returns>The list of <see cref="MLPItemData"/> power ups.</returns>
	public virtual List<MLPItemData> GetPowerUps()
	{
		return GetItemsByType(MLPItemDataType.PowerUp);
	}

	/// <summary>
	/// Get the list of <see cref="MLPItemData"/> from a type
	/// </summary>
	/// <returns>The list of <see cref="MLPItemData"/>.</returns>
	public virtual List<MLPItemData> GetItemsByType(MLPItemDataType type)
	{
		// Returns the stored list itself, so callers' edits change the player's items; returns
		// null when the type has no entry.
		List<MLPItemData> itemList = null;
		if (items != null && items.ContainsKey(type))
		{
			itemList = items[type];
		}

		return itemList;
	}
	
	/// <summary>
	/// Gets the power ups count.
	/// </summary>
	/// <returns>The power ups count.</returns>
	/// <param name="id">Identifier.</param>
	public virtual int GetPowerUpsCount(string id)
	{
		// Returns -1 both when there is no power-up list, after logging an error, and when the id
		// is absent, silently, so -1 alone does not tell the two apart.
		List<MLPItemData> powerUps = GetPowerUps();

		if (powerUps != null)
		{
			for(int i = 0; i < powerUps.Count; i++)
			{
				if (powerUps[i].Id == id)
				{
					return powerUps[i].Count;
				}
			}
		} 
		else
		{
			Debug.LogError("[MLPPlayerData] There's not power ups for player");
		}
		
		return -1;
	}
	
	/// <summary>
	/// Gets the booster count.
	/// </summary>
	/// <returns>The booster count.</returns>
	/// <param name="id">Identifier.</param>
	public virtual int GetBoosterCount(string id)
	{
		// Same lookup as GetPowerUpsCount over the Booster list, with the same -1 results.
		List<MLPItemData> boosters = GetBoosters();
		
		if (boosters != null)
		{
			for(int i = 0; i < boosters.Count; i++)
			{
				if (boosters[i].Id == id)
				{
					return boosters[i].Count;
				}
			}
		} 
		else
		{
			Debug.LogError("[MLPPlayerData] There's not booster for player");
		}
		
		return -1;
	}

	/// <summary>
	/// The break exits only the inner loop, so the search continues through the remaining types and
	/// a match in a later type replaces an earlier one. Returns null if the id is nowhere.
	/// </summary>
	public virtual MLPItemData GetItem(string itemId)
	{
		MLPItemData foundItem = null;
		if (items != null && itemId != null)
		{
			// Look in all the dictionary
			foreach(MLPItemDataType type in items.Keys)
			{
				List<MLPItemData> list = items[type];
				for(int i = 0, count = list.Count; i < count; i++)    
				{
					MLPItemData item = list[i];
					if (item.Id.Equals(itemId))
					{
						foundItem = item;
						break;
					}
				}
			}
		}
		return foundItem;
	}

	//------------------------------------------
	// PRIVATE METHODS
	//------------------------------------------

	protected virtual void UpdateItemCount(MLPItemDataType type, MLPItemData item)
	{
		// Adds the incoming count to the entry with the same Id, so 2 held plus 3 added gives 5;
		// an unknown Id appends the incoming item itself. Nothing happens when the type has no
		// list, which AddItem handles before calling here.
		if (item != null)
		{
			if (items.ContainsKey(type))
			{
				List<MLPItemData> list = items[type];
				
				bool found = false;
				for(int i = 0, count = list.Count; i < count && !found; i++)    
				{
					MLPItemData aux = list[i];
					if (aux.Id.Equals(item.Id))
					{
						aux.Count += item.Count;
						list[i] = aux;
						found = true;
					}
				}

                if (!found)
				{
					list.Add(item);
				}

				items[type] = list;
 			}
		}
	}

	/// <summary>
	/// Gives the same result as GetLastCompletedLevel but reads the field directly and is not
	/// virtual, so overrides of that method do not change it.
	/// </summary>
	protected MLPPlayerLevelData GetLastCompletedLevelInfo()
	{
		MLPPlayerLevelData foundInfo = null;
		if (levelsData != null && levelsData.Count > 0)
		{
			foundInfo = levelsData[levelsData.Count - 1];
		}

		return foundInfo;
	}
	
	/// <summary>
	/// Each Unlock method only sets its flag; ToJson saves the flag and FromJson restores it.
	/// </summary>
	public void UnlockPowerUps()
	{
		PowerUps_Unlocked = true;
	}
	
	public void UnlockMoreLives()
	{
		MoreLives_Unlocked = true;
	}
	
	public void UnlockStarterPack()
	{
		StarterPack_Unlocked = true;
	}

	public UInt64 GetPlayerDataVersion()
	{
		return PlayerData_Version;
	}

	/// <summary>
	/// Replaces MapRewards only when a non-empty map_rewards array is present, and otherwise leaves
	/// it as it was. Entries pass through AddMapReward, which merges repeated MapRewardLevelID
	/// values; unlike levels, this list is not sorted.
	/// </summary>
	public static void LoadMapRewardsFromJson(MLPPlayerData data, JSONNode jsonData)
	{
		if (data != null && jsonData != null)
		{
			// Map rewards
			JSONNode levelNode = jsonData[NODE_MAPREWARDS];
			if (levelNode != null)
			{
				JSONArray levelArray = levelNode.AsArray;
				if (levelArray != null && levelArray.Count > 0)
				{
					data.MapRewards = new List<MLPMapRewardPlayerData>();
					
					for (int i = 0, count = levelArray.Count; i < count; i++)    
					{
						JSONNode jsonNode = levelArray[i];
						
						MLPMapRewardPlayerData level =  MLPMapRewardPlayerData.FromJson(jsonNode);
						if (level != null) 
						{
							data.AddMapReward(level);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Creates the list if needed, then inserts a new MapRewardLevelID or passes a known one to
	/// UpdateMapReward; a null reward is ignored.
	/// </summary>
	public virtual void AddMapReward(MLPMapRewardPlayerData level)
	{
		if (MapRewards == null)
		{
			MapRewards = new List<MLPMapRewardPlayerData>();
		}
		
		if (level != null)
		{
			if (GetMapReward(level.MapRewardLevelID) == null)
			{
				MapRewards.Add(level);
			}
			else
			{
				UpdateMapReward(level);
			}
		}
	}
	
	/// <summary>
	/// Matches by Equals through Contains and IndexOf, not by MapRewardLevelID.
	/// </summary>
	public virtual void UpdateMapReward(MLPMapRewardPlayerData level)
	{
		if (MapRewards != null && MapRewards.Contains(level))
		{
			int index = MapRewards.IndexOf(level);
			MapRewards[index] = level;
		}
	}
	
	/// <summary>
	/// Returns the first reward with this MapRewardLevelID, or null.
	/// </summary>
	public virtual MLPMapRewardPlayerData GetMapReward(int levelId)
	{
		MLPMapRewardPlayerData foundLevel = null;
		if (MapRewards != null)
		{
			bool found = false;
			for (int i = 0, count = MapRewards.Count; i < count && !found; i++)    
			{
				MLPMapRewardPlayerData level = MapRewards[i];
				if (level.MapRewardLevelID == levelId)
				{
					foundLevel = level;
					found = true;
				}
			}
		}
		
		return foundLevel;
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Grants a daily reward from the store's rewardable items. It keeps a streak count and the last
/// reward time in PlayerPrefs.
/// </summary>
public class MLPDailyRewardManager : Singleton<MLPDailyRewardManager> 
{
	//Const
	protected const string PREF_LAST_REWARD_TIME = "pref_last_reward_time";
	protected const string PREF_REWARD_CONSECUTIVES = "pref_reward_consecutives";
	protected const string LAST_REWARD_TIME_FORMAT = "MM/dd/yyyy HH:mm:ss";
	
	//Attributes
	public double MinHoursBetweenRewards = 6.0d;
	protected string LastRewardTime;
	public int consecutiveTimes = 0;
	
	//Rewardable
	protected List<MLPStoreItemData> RewardableItems;

	//Events
	public static event Action<MLPDailyRewardManager> OnRewardableItemAdded;
	
	//Init
	public void Init()
	{
		LoadRewardableItems();
		LoadLastRewardTime();
	}
	
	//Awake
	void Awake()
	{
		//Init
		Init();
	}
	
	//Reward System
	public bool IsRewardAvailable()
	{
		bool available = false;

		//Get Day & Time Information
		DateTime now = DateTime.Now;
		DateTime today = DateTime.Today;
		DateTime yeasterday = today.AddDays(-1.0f);
		// The stored default is DateTime.MinValue. That makes the first check take the "more than
		// one full day" branch and report available.
		DateTime lastRewardTime = GetLastRewardTime();

		//Get Time Difference
		TimeSpan remainingTime = now.Subtract(lastRewardTime);
		
		//If Last Reward is from yesterday
		if(lastRewardTime.DayOfYear == yeasterday.DayOfYear)
		{
			//Check If Minimum Time Requested between Rewards is Fullfilled
			double deltaHours = remainingTime.TotalHours;
			// Example with the default 6 hours: a reward taken yesterday at 23:00 becomes
			// available at 05:00 today. If the last reward was not yesterday, more than a whole
			// day must have passed.
			available = deltaHours >= MinHoursBetweenRewards;
		}
		//In any case
		else
		{
			//Give Reward
			available = remainingTime.TotalDays > 1;
		}

		return available;
	}
	
	//Give Reward
	public MLPStoreItemData Reward(out string rewardId, bool applyBought = true, bool isFromMap = false, int levelID = -1)
	{
		// Returns null with an empty id when no rewardable items were loaded. A first-time daily
		// reward user always gets "10_coins", and the flag is cleared.
		MLPStoreItemData item = null;
		rewardId = string.Empty;

		if(RewardableItems != null && RewardableItems.Count > 0)
		{
			//Get Item and Item ID
			if (Singleton<MLPPlayerManager>.Instance.dailyRewardUser())
			{
				rewardId = "10_coins";
				Singleton<MLPPlayerManager>.Instance.PlayerData.firstDailyReward = false;
			}
			else if (isFromMap && levelID != -1)
			{
				rewardId = GetMapRewardableItemId(levelID);
			}
			else
			{
				rewardId = GetRewardableItemId();
			}
			
			item = Singleton<MLPStoreManager>.Instance.GetItem(rewardId);
			
			// With applyBought false the caller gets the item without it being granted.
			if(applyBought)
			{
				//Set Item Bought (Apply Reward)
				Singleton<MLPStoreManager>.Instance.BuyItem(rewardId);
			}

			// Map rewards leave the streak and the event untouched.
			if (!isFromMap)
			{
				DateTime lastTime = GetLastRewardTime ();

				// The streak restarts when two or more days have passed since the last reward
				// time. It is saved only when SetLastRewardTime calls SaveData.
				if ((DateTime.Now - lastTime).TotalDays >= 2.0f)
				{
					consecutiveTimes = 0;
				}

				consecutiveTimes++;

				Debug.Log ("[MLPDailyRewardManager] consecutives times: " + consecutiveTimes + " - reward ID: " + rewardId);

				//Check if there're listeners to the event
				if (OnRewardableItemAdded != null) {
					//Invoke event so every listening functions knows this has happen
					OnRewardableItemAdded (this);
				}
			}
		}

		return item;
	}

	/// <summary>
	/// Weighted pick. Weights 1 and 3 give a total of 4, and a roll of 2.5 passes cumulative 1,
	/// then stops at 4 on the second item. An empty list returns an empty string.
	/// </summary>
	public string GetMapRewardableItemId(int level)
	{
		string itemId = string.Empty;

		float totalWeight = 0.0f;
		float weight = 0.0f;
		
		List<MLPRewardableFilterItem> items = Singleton<MLPStoreManager>.Instance.GetMapRewardableItemsByLevel(level);
		
		//Get All Rewardable Filter Items
		foreach (MLPRewardableFilterItem item in items)
		{
			totalWeight += item.weight;
		}
		
		//Get a Random Item
		float random = UnityEngine.Random.Range(0, totalWeight);
		
		foreach (MLPRewardableFilterItem item in items)
		{
			weight += item.weight;
			
			if (weight >= random)
			{
				itemId = item.itemId;
				break;
			}
		}

		return itemId;
	}
	
	/// <summary>
	/// Same weighted pick as the map version, over the general rewardable list.
	/// </summary>
	public string GetRewardableItemId()
	{
		string itemId = string.Empty;
		
		float totalWeight = 0.0f;
		float weight = 0.0f;
		
		List<MLPRewardableFilterItem> items = Singleton<MLPStoreManager>.Instance.GetRewardableItemsByLevel();
		
		//Get All Rewardable Filter Items
		foreach (MLPRewardableFilterItem item in items)
		{
			totalWeight += item.weight;
		}
		
		//Get a Random Item
		float random = UnityEngine.Random.Range(0, totalWeight);
		
		foreach (MLPRewardableFilterItem item in items)
		{
			weight += item.weight;
			
			if (weight >= random)
			{
				itemId = item.itemId;
				break;
			}
		}
		
		return itemId;
	}
	
	/// <summary>
	/// Returns the spinner slot of the first matching item, or -1 if none matches.
	/// </summary>
	public int GetRewardableItemIndex(string itemID)
	{
		int index = -1;
		
		List<MLPRewardableFilterItem> items = Singleton<MLPStoreManager>.Instance.GetRewardableItemsByLevel();
		
		//Get All Rewardable Filter Items
		foreach (MLPRewardableFilterItem item in items)
		{
			if(item.itemId == itemID)
			{
				index = item.prizeInSpinner;
				break;
			}
		}
		
		return index;
	}
	
	//Save Data
	protected void SaveData()
	{
		//Last Reward Time
		PlayerPrefs.SetString(PREF_LAST_REWARD_TIME, LastRewardTime);
		PlayerPrefs.SetInt(PREF_REWARD_CONSECUTIVES, consecutiveTimes);
	}
	
	//Set Last Reward Time
	public void SetLastRewardTime(DateTime time)
	{
		// The fixed format must match the one ParseExact uses in GetLastRewardTime.
		LastRewardTime = time.ToString(LAST_REWARD_TIME_FORMAT);
		SaveData();
	}
	
	public DateTime GetLastRewardTime()
	{
		DateTime lastTime = DateTime.MinValue;
		
		//If is a Valid time
		if(LastRewardTime != null)
			lastTime = DateTime.ParseExact(LastRewardTime, LAST_REWARD_TIME_FORMAT, null);
		
		return lastTime;
	}
	
	//Load
	protected void LoadRewardableItems()
	{
		//Get Rewardable Items
		RewardableItems = Singleton<MLPStoreManager>.Instance.GetRewardableItems();
		
		//If is a Valid List
		if(RewardableItems == null)
			RewardableItems = new List<MLPStoreItemData>();
	}
	
	protected void LoadLastRewardTime()
	{
		LastRewardTime = PlayerPrefs.GetString(PREF_LAST_REWARD_TIME, DateTime.MinValue.ToString(LAST_REWARD_TIME_FORMAT));
		consecutiveTimes = PlayerPrefs.GetInt(PREF_REWARD_CONSECUTIVES, 0);
	}

	public void CheckDailyRewardFeaturing(int levelID)
	{
		PreferencesLong timeLastDaily = new PreferencesLong ("DRFT12");
		long startTestingTime = DateTime.Now.ToFileTime ();
		long timeDifference = timeLastDaily.GetValue(true);
		
		//Daily Reward
		if (startTestingTime >= timeDifference)
		{
			// The next level's info is checked, clamped to the last level index.
			int totalLevel = levelID + 1;
			
			if (levelID >= MLPLevelManager.Instance.TotalLevels - 1)
				totalLevel = MLPLevelManager.Instance.TotalLevels - 1;
			
			MLPLevelData levelData = MLPLevelManager.Instance.GetLevelInfo (totalLevel);
			
			if (levelData != null)
			{
				// The popup also requires that at least level 5 has been completed and that the
				// next level has showActualLevel set.
				if (Singleton<MLPDailyRewardManager>.Instance.IsRewardAvailable())
				{
					if (Singleton<MLPLoadingManager>.Instance.PreviousScene.Equals(0))
					{
						//Check if actual and next are visible
						if (levelData.showActualLevel && Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId() >= 5)
						{
							//Open Pop Up
							Singleton<MLPPopUpManager>.Instance.Show(MLPPopUpType.DailyRewardFeature); 
						}
					}
				}
			}
		}
	}
}

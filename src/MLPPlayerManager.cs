using System;
using System.Collections.Generic;
using SimpleJSON;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// Holds the local player's data (money, lives, items, levels, settings...) and keeps it saved.
/// The player data goes to the player prefs without its levels; the levels progress goes to the
/// player data file (FileManager), the same layout the fake network saves.
/// </summary>
public class MLPPlayerManager : Singleton<MLPPlayerManager>
{
	#region Constants

	public const string PREF_PLAYER_DATA = "MLPPLAYER_DATA_PREF";
	protected const string PREF_PURCHASES_COUNTER = "pref_purchases_counter";
	protected const string PREF_INFINITE_MODE_LEVEL_COUNTER = "pref_infinite_mode_level_counter";
	protected const string PREF_INITIAL_COINS_ADDED = "pref_initial_coins_added";
	protected const string PREF_PAY_USER = "PayUser";
	protected const string DEFAULT_LANGUAGE = "en";
	protected const int INITIAL_COINS = 10;

	#endregion

	/// <summary>
	/// Raised with the new amount each time the money changes.
	/// </summary>
	public static event Action<int> OnMoneyChanged;

	protected MLPPlayerData playerData;

	protected MLPPlayerManager()
	{
	}

	#region Properties

	public MLPPlayerData PlayerData
	{
		get
		{
			if (playerData == null)
			{
				LoadData();
			}
			return playerData;
		}
	}

	/// <summary>
	/// Number of in-app purchases the player made.
	/// </summary>
	public int PurchasesCounter
	{
		get
		{
			return PlayerPrefs.GetInt(PREF_PURCHASES_COUNTER, 0);
		}
		set
		{
			PlayerPrefs.SetInt(PREF_PURCHASES_COUNTER, value);
		}
	}

	/// <summary>
	/// Number of levels played in the current infinite (Discord) mode run.
	/// </summary>
	public int InfiniteModeLevelCounter
	{
		get
		{
			return PlayerPrefs.GetInt(PREF_INFINITE_MODE_LEVEL_COUNTER, 0);
		}
		set
		{
			PlayerPrefs.SetInt(PREF_INFINITE_MODE_LEVEL_COUNTER, value);
		}
	}

	#endregion

	#region Load / Save

	public void Init()
	{
		LoadData();
	}

	/// <summary>
	/// Loads the player data; a player without saved data starts with new data.
	/// </summary>
	public void LoadData()
	{
		MLPPlayerData data = null;

		string json = PlayerPrefs.GetString(PREF_PLAYER_DATA, string.Empty);
		if (!string.IsNullOrEmpty(json))
		{
			data = MLPPlayerData.FromJson(JSON.Parse(json));
		}

		if (data == null)
		{
			Debug.Log("[MLPPlayerManager] New player");
			data = new MLPPlayerData();
			data.Init();
			playerData = data;
			data.AddExtraInfo();
			MLPPlayerData.UpdateLevelsFromJson(data, FileManager.LoadData());
			SaveData(false);
		}
		else
		{
			MLPPlayerData.UpdateLevelsFromJson(data, FileManager.LoadData());
			playerData = data;
		}
	}

	/// <summary>
	/// Saves the player data.
	/// </summary>
	/// <param name="saveInNetworks">Also save it in the player's social networks.</param>
	public void SaveData(bool saveInNetworks)
	{
		MLPPlayerData data = PlayerData;
		PlayerPrefs.SetString(PREF_PLAYER_DATA, data.ToJson(false));
		PlayerPrefs.Save();
		FileManager.SaveData(data.GetProgress());

		if (saveInNetworks && Singleton<MLPSocialManager>.Instance.IsInitialized)
		{
			Singleton<MLPSocialManager>.Instance.SavePlayer(data);
		}
	}

	#endregion

	#region Money

	public int GetMoney()
	{
		return PlayerData.Money;
	}

	public void AddMoney(int amount, bool saveInNetworks)
	{
		PlayerData.Money += amount;
		MoneyChanged(saveInNetworks);
	}

	public void SpendMoney(int amount, bool saveInNetworks)
	{
		PlayerData.Money -= amount;
		MoneyChanged(saveInNetworks);
	}

	/// <summary>
	/// Gives the coins a new player starts with, once.
	/// </summary>
	public void AddInitialCoins()
	{
		if (PlayerPrefs.GetInt(PREF_INITIAL_COINS_ADDED, 0) == 0)
		{
			PlayerPrefs.SetInt(PREF_INITIAL_COINS_ADDED, 1);
			AddMoney(INITIAL_COINS, false);
		}
	}

	protected void MoneyChanged(bool saveInNetworks)
	{
		SaveData(saveInNetworks);
		if (OnMoneyChanged != null)
		{
			OnMoneyChanged(PlayerData.Money);
		}
	}

	#endregion

	#region Lives

	public int GetLives()
	{
		return PlayerData.Lives;
	}

	public void UpdateLives(int lives)
	{
		PlayerData.Lives = lives;
		SaveData(false);
	}

	#endregion

	#region Items

	public MLPItemData GetItem(string itemId)
	{
		return PlayerData.GetItem(itemId);
	}

	public void AddItem(MLPItemData item)
	{
		PlayerData.AddItem(item);
		SaveData(true);
	}

	public void RemoveItem(string itemId)
	{
		PlayerData.RemoveItem(itemId);
		SaveData(true);
	}

	public int GetPowerUpCount(string powerUpId)
	{
		return PlayerData.GetPowerUpsCount(powerUpId);
	}

	public void SetPowerUpCount(string powerUpId, int count, bool saveInNetworks)
	{
		List<MLPItemData> powerUps = PlayerData.GetPowerUps();
		MLPItemData item = null;
		if (powerUps != null)
		{
			item = powerUps.Find(delegate(MLPItemData other) { return other.Id == powerUpId; });
		}

		if (item != null)
		{
			item.Count = count;
		}
		else
		{
			PlayerData.AddItem(new MLPItemData(powerUpId, MLPItemDataType.PowerUp, count));
		}
		SaveData(saveInNetworks);
	}

	public int GetBoosterCount(string boosterId)
	{
		return PlayerData.GetBoosterCount(boosterId);
	}

	public bool HasPowerUpsUnlocked()
	{
		return PlayerData.PowerUps_Unlocked;
	}

	public bool HasMoreLivesUnlocked()
	{
		return PlayerData.MoreLives_Unlocked;
	}

	public bool HasStarterPackUnlocked()
	{
		return PlayerData.StarterPack_Unlocked;
	}

	public void UnlockPowerUps()
	{
		PlayerData.UnlockPowerUps();
		SaveData(true);
	}

	public void UnlockMoreLives()
	{
		PlayerData.UnlockMoreLives();
		SaveData(true);
	}

	#endregion

	#region Levels

	public MLPPlayerLevelData GetLevelInfo(int levelId)
	{
		return PlayerData.GetLevel(levelId);
	}

	public int GetLevelStars(int levelId)
	{
		MLPPlayerLevelData level = GetLevelInfo(levelId);
		return (level != null) ? level.Stars : 0;
	}

	public float GetLevelScore(int levelId)
	{
		MLPPlayerLevelData level = GetLevelInfo(levelId);
		return (level != null) ? level.Score : 0f;
	}

	/// <summary>
	/// Saves a completed level, keeping the best score and stars.
	/// </summary>
	public void SaveLevel(int levelId, float score, int stars)
	{
		MLPPlayerLevelData level = GetLevelInfo(levelId);
		if (level == null)
		{
			level = new MLPPlayerLevelData();
			level.Id = levelId;
			level.Score = score;
			level.Stars = stars;
			level.TimesEntered = 1;
		}
		else
		{
			level.Score = Mathf.Max(level.Score, score);
			level.Stars = Mathf.Max(level.Stars, stars);
		}
		PlayerData.AddCompletedLevel(level);
		SaveData(true);
	}

	/// <summary>
	/// Id of the highest completed level, 0 when none is completed.
	/// </summary>
	public int GetLastCompletedLevelId()
	{
		MLPPlayerLevelData level = PlayerData.GetLastCompletedLevel();
		return (level != null) ? level.Id : 0;
	}

	/// <summary>
	/// Id of the level the player can play next.
	/// </summary>
	public int GetNextLevelId()
	{
		return GetLastCompletedLevelId() + 1;
	}

	/// <summary>
	/// The level the player is at: the next one to play.
	/// </summary>
	public int GetCurrentLevel()
	{
		return GetNextLevelId();
	}

	public int GetLastPlayedLevelId()
	{
		return PlayerData.LastPlayedLevelId;
	}

	public void SetLastPlayedLevelId(int levelId)
	{
		PlayerData.LastPlayedLevelId = levelId;
	}

	/// <summary>
	/// Sum of the best scores of all the completed levels.
	/// </summary>
	public float GetTotalScore()
	{
		float total = 0f;
		if (PlayerData.LevelsData != null)
		{
			foreach (MLPPlayerLevelData level in PlayerData.LevelsData)
			{
				total += level.Score;
			}
		}
		return total;
	}

	public float GetTotalScore(MLPGameMode mode)
	{
		return (mode == MLPGameMode.Infinite) ? PlayerData.Score_InfiniteMode : GetTotalScore();
	}

	/// <summary>
	/// Records a mode's score when it beats the record. The adventure total is the sum of
	/// the levels' scores (see SaveLevel), so only the infinite mode keeps a record here.
	/// </summary>
	public void SetTotalScore(MLPGameMode mode, float score)
	{
		if (mode == MLPGameMode.Infinite && score > PlayerData.Score_InfiniteMode)
		{
			PlayerData.Score_InfiniteMode = score;
			SaveData(true);
		}
	}

	public void AddMapReward(int levelId, bool taken, string rewardId)
	{
		PlayerData.AddMapReward(new MLPMapRewardPlayerData(levelId, taken, rewardId));
		SaveData(true);
	}

	public bool MapRewardWon(int levelId)
	{
		MLPMapRewardPlayerData reward = PlayerData.GetMapReward(levelId);
		return reward != null && reward.Taken;
	}

	#endregion

	#region Settings and user

	public MLPSettingsData GetSettings()
	{
		return PlayerData.Settings;
	}

	public void UpdateSettings(MLPSettingsData settings)
	{
		PlayerData.UpdateSettings(settings);
		SaveData(false);
	}

	/// <summary>
	/// The player has not yet had the first daily reward.
	/// </summary>
	public bool dailyRewardUser()
	{
		return PlayerData.firstDailyReward;
	}

	/// <summary>
	/// A user whose purchase did not verify.
	/// </summary>
	public bool IsFakeUser()
	{
		return PlayerPrefs.GetInt(PREF_PAY_USER, -1) == 0;
	}

	/// <summary>
	/// Code of the device language when the game has it, else English.
	/// </summary>
	public string GetCurrentSystemLanguage()
	{
		string languageCode = DEFAULT_LANGUAGE;
		SmartCultureInfo culture = LanguageManager.Instance.GetDeviceCultureIfSupported();
		if (culture != null)
		{
			languageCode = culture.languageCode;
		}
		return languageCode;
	}

	#endregion
}

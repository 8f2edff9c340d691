/*
 * Tracks a daily challenge in which collecting more than four stars grants a store reward picked
 * for the current streak day. CheckNewStars adds the current level's stars, minus the count
 * recorded through SetOldStars, to a persisted star total. It then calls GetCheckingActualDay,
 * which derives the challenge state from the timer named by KEY. When enough stars are held,
 * GetCheckingActualDay buys the reward through GiveReward, advances or restarts the persisted day
 * and resets that timer. The star total is cleared once its own timer shows more than a day has
 * passed.
 */
using UnityEngine;
using System;
using static MLPAnalyticsData;

public class MLPDailyChallengeManager : Singleton<MLPDailyChallengeManager> 
{
	//Enum
	public enum ChallengeStatus
	{
		Idle,
		Earned,
		Active,
		Lost
	}

	//Const
	private const String KEY = "DCM";
	private const String KEY_STAR = "DCS";
	private const long TIME_IN_MILLISECONDS_24 = 86400000L;
	private const long TIME_IN_MILLISECONDS_48 = 172800000L;
	private const String KEY_ACTUAL_DAY = "DCAD";
	private const String STAR_ACTUAL_DAY = "DCAS";

	private MLPTimerAlarm time = new MLPTimerAlarm(KEY);
	private MLPTimerAlarm timeLastStar = new MLPTimerAlarm(KEY_STAR);

	private int cachedDay = 0;
	private String lastChallengeTime;
	private PreferencesInt actualDay;
	public PreferencesInt stars;
	private MLPStoreItemData lastStoreItemData;
	private bool firstTimePassed = false;
	public ChallengeStatus state;
	public int newStars;
	private int oldStars;
	public bool starsTransfered;

	//Init
	public void Init()
	{
		if (stars == null) stars = new PreferencesInt (STAR_ACTUAL_DAY);
	}

	//GetProperty
	public ChallengeStatus GetDailyChallengeStatus()
	{
		ChallengeStatus challengeStatus;

		long timeDifference = time.CheckTime();

		// With 30 hours elapsed, or 108,000,000 ms, the value is at least 86,400,000 and below
		// 172,800,000, so the state is Active; below 24 hours it is Earned and beyond 48 hours it
		// is Lost.
		if (timeDifference < TIME_IN_MILLISECONDS_24)
		{
			challengeStatus = ChallengeStatus.Earned;
		}
		else if (timeDifference >= TIME_IN_MILLISECONDS_24 && timeDifference < TIME_IN_MILLISECONDS_48)
		{
			challengeStatus = ChallengeStatus.Active;
		}
		else
		{
			challengeStatus = ChallengeStatus.Lost;
		}

		return challengeStatus;	
	}
	
	//Reward System
	public int GetCheckingActualDay()
	{
		int day = 0;
		state = GetDailyChallengeStatus();
		switch(state) {
			case ChallengeStatus.Earned:
				day = -1;
				break;
			case ChallengeStatus.Active:
				day = GetActualDay();
				break;
			case ChallengeStatus.Lost:
				day = 0;
				break;
		}

		// A reward is given only when the state is not Earned (day -1) and the star total exceeds
		// four; Active continues the streak at day + 1, while Lost gives day 0's reward and
		// restarts the stored day at 1.
		if (day >= 0 && newStars > 4) {
			starsTransfered = true;
			GiveReward (day, time.CheckTime ());

			if (state.Equals (ChallengeStatus.Active)) {
				actualDay.SetValue (day + 1);
			} else if (state.Equals (ChallengeStatus.Lost)) {
				// Calling GetActualDay creates actualDay when it is still null, so the SetValue
				// below has an object to write to.
				if (actualDay == null) {
					int storedDay = GetActualDay ();
				}
				actualDay.SetValue (1);
			}
			time.ResetTime ();
		}
		
		cachedDay = day;
		
		return day;
	}
	
	//Actual Day
	public int GetActualDay()
	{
		if (actualDay == null) actualDay = new PreferencesInt(KEY_ACTUAL_DAY);
		return actualDay.GetValue(false);
	}
	
	//Give Reward
	public void GiveReward(int day, long timeInMilliseconds)
	{
		lastStoreItemData = Singleton<MLPStoreManager>.Instance.GetRewardableChallengeFilterItemsPerDay(day);
		Singleton<MLPStoreManager>.Instance.BuyItem(lastStoreItemData.Id);
		
		// Whole minutes for analytics, e.g. 90,000,000 ms gives 1500.
		int minutes = (int) (timeInMilliseconds / 60000);
		MLPAnalyticsManager.DailyChallengeTracker.DailyChallengeInfo(lastStoreItemData.Id, day, minutes);
	}
	
	//Get Imformation About What Was Reward to Popup
	public MLPStoreItemData LastStoreItemData
	{
		get
		{
			return lastStoreItemData;
		}
	}
	
	public void CheckFirstTimePassed(int levelID)
	{
		//Get Level Information
		MLPPlayerData playerData = Singleton<MLPPlayerManager>.Instance.PlayerData;
		MLPPlayerLevelData levelData = playerData.GetLevel(levelID);

		if (levelData == null || levelData.Stars == 0)
		{
			EnableFirstTimePassed();
		}
	}

	public bool CheckNewStars()
	{
		//Get Level Information
		MLPPlayerData playerData = Singleton<MLPPlayerManager>.Instance.PlayerData;
		MLPPlayerLevelData levelData = playerData.GetLevel(MLPLevelManager.Instance.CurrentLevel);
		bool haveToCheckDayReward = false;

		if (stars == null)
			stars = new PreferencesInt (STAR_ACTUAL_DAY);
		long timeDifference = timeLastStar.CheckTime();
		state = GetDailyChallengeStatus();

		if (stars != null) {
			if (timeDifference > TIME_IN_MILLISECONDS_24) 
				stars.SetValue (0);
			timeLastStar.ResetTime ();
			newStars = stars.GetValue (false);
		}

		// Example: 3 stored stars, the level now at 3 stars and 1 recorded before play give 3 + 3
		// - 1 = 5, which exceeds four, so a reward is checked and the stored total restarts at 0.
		newStars = newStars + levelData.Stars;
		newStars = newStars - oldStars;

		if (GetCheckingActualDay () == -1) 
			newStars = 0;
		else if (newStars > 4) {
			newStars = 0;
			haveToCheckDayReward = true;
		}

		if (stars != null)
			stars.SetValue (newStars);

		return haveToCheckDayReward;
	}

	public void SetOldStars (int stars)
	{
		oldStars = stars;
	}

	public void EnableFirstTimePassed ()
	{
		firstTimePassed = true;
	}
	
	/// <summary>
	/// Reads and clears the flag, so only the first call after EnableFirstTimePassed returns true.
	/// </summary>
	public bool IsFirstTimePassed()
	{
		bool firstTime = firstTimePassed;
		firstTimePassed = false;
		return firstTime;
	}
	
	public int GetCachedDay()
	{
		return cachedDay;
	}
	
	public void ResetTimeTest()
	{
		time.ResetTime();
	}
}

/*
 * Shows a timed reward chest on the map for one level and handles its claim or expiry. EnableChest
 * reads the countdown seconds from the tweak data, sets an end time, spawns the chest prefab under
 * this object and restores any end time saved earlier. While enabled, Update works out the
 * remaining time each frame and writes it into the chest's TextMesh; at zero the chest is lost,
 * analytics and OnMapRewardLost fire, and the chest is disabled. ClaimMapReward grants a reward,
 * raises OnMapRewardAdded and disables the chest as taken. Pause, quit and disable save the end
 * time to PlayerPrefs so the countdown carries on across sessions.
 */
using System;
using UnityEngine;
using SmartLocalization;

public class MLPMapRewardController : MonoBehaviour
{
	public string               MapChestResource;
	protected const string      TIMER_FORMAT = "{0:D2}:{1:D2}:{2:D2}";
	protected const string      MINUTES_FORMAT = "{0:D2}:{1:D2}";
    protected const string      SECONDS_FORMAT = "{0:D2}";

    /// <summary>
    /// Raised with the level id and the reward id that GetReward wrote into mapRewardId.
    /// </summary>
    public static event System.Action<int, string>      OnMapRewardAdded;
    public static event System.Action<int>              OnMapRewardLost;

    protected const string      MapChestPath = "Map/";

    protected TextMesh          CountdownText;
	protected bool              isEnabled;
    protected GameObject        MapChest_GO;
    protected MLPMapRewardLevelData rewardData;
    protected float             countdown;
    protected int               levelRewardID;
    protected double            TimeToEndChest;
    protected const string      PREF_MAP_REWARD_TIMESTAMP = "pref_maprewardtimestamp";
    protected const string      PREF_START_COUNTDOWN_TIMESTAMP = "pref_startCountdownMapRewardtimestamp";
    protected const string      PREF_END_COUNTDOWN_TIMESTAMP = "pref_endCountdownMapRewardtimestamp";
    /// <summary>
    /// The format has no time zone and no fraction of a second, so a saved end time reloads as
    /// local wall-clock time rounded down to the second.
    /// </summary>
    protected const string      COUNTDOWN_TIMESTAMP_FORMAT = "MM/dd/yyyy HH:mm:ss";

    public string               mapRewardId = string.Empty;

    public DateTime             startMapRewardTime { get; protected set; }
    public DateTime             endMapRewardTime { get; protected set; }

    /// <summary>
    /// Local end time of the countdown; all remaining-time math subtracts DateTime.Now from it.
    /// </summary>
    private DateTime            simpleTimerEndTimestamp;
    /// <summary>
    /// Cached by UpdateTimeCounter so ShowTime and the claim analytics read the same value.
    /// </summary>
    private TimeSpan            simpleRemaining;

    //--------------------------------

    void Update()
    {
        // When UpdateTimeCounter expires the chest, ShowTime still runs in that frame; a negative
        // remaining time gives an empty label.
        if (isEnabled == true)
        {
            UpdateTimeCounter();
            ShowTime();
        }
    }

    //--------------------------------

    void OnApplicationPause(bool paused)
    {
        // Saves only on pause; on resume the in-memory end time is still in place.
        if (paused == true)
        {
            SaveMapRewardTime();
        }
    }

    void OnApplicationQuit()
    {
        SaveMapRewardTime();
    }

    void OnDisable()
    {
        SaveMapRewardTime();
    }

    //--------------------------------

    public void EnableChest(int levelID)
    {
        // Calls made while a chest is already enabled are ignored, so the first level's countdown
        // is kept.
        if (isEnabled == false)
        {
            rewardData = Singleton<MLPTweakManager>.Instance.GetRewardData(levelID);
            // With no reward data for the level nothing is spawned and the chest stays disabled.
            if (rewardData != null)
            {
                levelRewardID = levelID;
                countdown = rewardData.Countdown;
                TimeToEndChest = rewardData.Countdown;
                // End time is now plus Countdown seconds, e.g. Countdown 3600 puts it one hour
                // ahead; LoadMapRewardTime may replace it with a saved value.
                simpleTimerEndTimestamp = System.DateTime.Now.AddSeconds(TimeToEndChest);

                // The prefab is loaded from Resources at "Map/" plus MapChestResource; a chest
                // that already exists is reused.
                if (string.IsNullOrEmpty(MapChestResource) == false && MapChest_GO == null)
                {
                    GameObject chest = (GameObject)Resources.Load(MapChestPath + MapChestResource);
                    if (chest != null)
                    {
                        MapChest_GO = (GameObject)Instantiate(chest);
                        MapChest_GO.transform.parent = transform;
                        MapChest_GO.transform.localPosition = Vector3.zero;
                        MapChest_GO.transform.localScale = Vector3.one;
                    }
                }
                if (MapChest_GO != null)
                {
                    // The label is the first TextMesh among the chest's children; without one,
                    // ShowTime does nothing.
                    CountdownText = MapChest_GO.GetComponentInChildren<TextMesh>();
                }

                // A saved end time replaces the fresh one so reopening continues the old
                // countdown. isEnabled is set true afterwards whatever LoadMapRewardTime decided,
                // so if the saved value is rejected the fresh end time is used.
                LoadMapRewardTime();

                isEnabled = true;
            }
        }
    }

    /// <summary>
    /// True only while enabled and only for the level the chest was enabled for.
    /// </summary>
    public bool HasMapReward(int level)
    {
        bool has = false;
        if (isEnabled == true && levelRewardID == level)
        {
            has = true;
		}
		return has;
    }

    /// <summary>
    /// Order matters: GetReward fills mapRewardId before the event and analytics read it, and the
    /// timer is refreshed so analytics gets the remaining seconds. The level argument is used only
    /// by DisableChest.
    /// </summary>
    public void ClaimMapReward(int level)
    {
        GetReward();

        if (OnMapRewardAdded != null)
        {
            OnMapRewardAdded(levelRewardID, mapRewardId);
        }

        LoadMapRewardTime();

        UpdateTimeCounter();
        Singleton<MLPAnalyticsManager>.Instance.TrackMapReward(rewardData, mapRewardId, true, simpleRemaining.TotalSeconds);

        DisableChest(level, true);
    }

    protected int GetReward()
    {
		int fullness = -1;

        // The manager writes the chosen reward id into mapRewardId through the out parameter. When
        // it returns no item, the method calls itself again until one is returned; the value
        // returned is -1 on every path.
        MLPStoreItemData item = Singleton<MLPDailyRewardManager>.Instance.Reward(out mapRewardId, true, true, levelRewardID);
        if (item != null)
        {
            Debug.Log("[MLPMapRewardController] Reward: " + item.Id);
        }
        else
        {
            return GetReward();
        }

		return fullness;
	}

    /// <summary>
    /// Clears the flag, destroys the chest and deletes the saved times so no old countdown is
    /// restored, then reports the level, the taken flag and mapRewardId.
    /// </summary>
    public void DisableChest(int levelID, bool taken)
    {
        isEnabled = false;

        DestroyReward();
        ResetMapRewardPref();
        Singleton<MLPTweakManager>.Instance.DisableMapReward();
        Singleton<MLPPlayerManager>.Instance.AddMapReward(levelID, taken, mapRewardId);
    }

    public void DestroyReward()
    {
        if (MapChest_GO != null)
        {
            // Unity destroys the object at the end of the frame; afterwards the reference compares
            // equal to null, so a later EnableChest spawns a new chest.
            Destroy(MapChest_GO);
        }
    }

    //--------------------------------

    protected double UpdateTimeCounter()
    {
        double remainingTime = 0.0;
        // Remaining time is the end time minus now, e.g. 90 s ahead gives 90. At zero or below it
        // returns -1 and runs the loss path: analytics with an empty reward id, OnMapRewardLost,
        // and DisableChest as not taken.
        simpleRemaining = simpleTimerEndTimestamp - System.DateTime.Now;
        remainingTime = simpleRemaining.TotalSeconds;
        if (remainingTime <= 0.0)
        {
            remainingTime = -1;
            isEnabled = false;

            Singleton<MLPAnalyticsManager>.Instance.TrackMapReward(rewardData, string.Empty, false, 0.0);

            if (OnMapRewardLost != null)
            {
                OnMapRewardLost(levelRewardID);
            }

            DisableChest(levelRewardID, false);
            ResetMapRewardPref();
        }
        return remainingTime;
    }

    protected void ShowTime()
    {
        if (CountdownText != null)
        {
            CountdownText.text = GetTimerText(simpleRemaining.TotalSeconds);
        }
    }

    protected string GetTimerText(double seconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(seconds);
        string result = string.Empty;
        // Uses only the Hours part, which runs 0-23: 3725 s gives "01:02:05", 125 s gives "02:05",
        // 45 s gives "00:45", zero or negative gives an empty string, and 90000 s (one day and one
        // hour) gives "01:00:00".
        if (time.Hours <= 0)
        {
            if (time.Minutes > 0)
            {
                result = string.Format(MINUTES_FORMAT, time.Minutes, time.Seconds);
            }
            else if (time.Seconds > 0)
            {
                result = string.Format(MINUTES_FORMAT, 0, time.Seconds);
            }
            else
            {
                result = string.Empty;
            }

        }
        else
        {
            result = string.Format(TIMER_FORMAT, time.Hours, time.Minutes, time.Seconds);
        }

        return result;
    }

    protected void SaveMapRewardTime()
    {
        // Writes only while enabled, so an expired or claimed chest leaves no end time behind.
        if (isEnabled == true)
        {
            string st = simpleTimerEndTimestamp.ToString(COUNTDOWN_TIMESTAMP_FORMAT);
            PlayerPrefs.SetString(PREF_MAP_REWARD_TIMESTAMP, st);
        }
    }

    protected void SaveStartMapRewardLivesTime()
    {
        string st = startMapRewardTime.ToString(COUNTDOWN_TIMESTAMP_FORMAT);
        PlayerPrefs.SetString(PREF_START_COUNTDOWN_TIMESTAMP, st);
    }

    protected void SaveEndMapRewardTime()
    {
        string et = endMapRewardTime.ToString(COUNTDOWN_TIMESTAMP_FORMAT);
        PlayerPrefs.SetString(PREF_END_COUNTDOWN_TIMESTAMP, et);
    }

    protected bool IsValidMapRewardDate()
    {
        bool valid = true;
        // With no saved start time the default is now, which passes the check.
        string st = PlayerPrefs.GetString(PREF_START_COUNTDOWN_TIMESTAMP, System.DateTime.Now.ToString(COUNTDOWN_TIMESTAMP_FORMAT));
        startMapRewardTime = System.DateTime.ParseExact(st, COUNTDOWN_TIMESTAMP_FORMAT, System.Globalization.CultureInfo.CurrentCulture);

        DateTime now = System.DateTime.Now;
        int compareValue = System.DateTime.Compare(now, startMapRewardTime);
        // Invalid only when the saved start time is later than the current clock.
        if (compareValue < 0)
        {
            valid = false;
        }
        return valid;
    }

    protected void LoadMapRewardTime()
    {
        // With no saved key, the end time set by the caller stays unchanged.
        if (PlayerPrefs.HasKey(PREF_MAP_REWARD_TIMESTAMP) == true)
        { 
            string st = PlayerPrefs.GetString(PREF_MAP_REWARD_TIMESTAMP, System.DateTime.Now.ToString(COUNTDOWN_TIMESTAMP_FORMAT));
            // Accepted only when the string is non-empty and the start-time check passes;
            // otherwise all three saved keys are deleted.
            if (st != null && st.Length > 0 && IsValidMapRewardDate() == true)
            {
                isEnabled = true;
                simpleTimerEndTimestamp = System.DateTime.ParseExact(st, COUNTDOWN_TIMESTAMP_FORMAT, System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                isEnabled = false;
                ResetMapRewardPref();
            }
        }
    }

    private void ResetMapRewardPref()
    {
        PlayerPrefs.DeleteKey(PREF_MAP_REWARD_TIMESTAMP);
        PlayerPrefs.DeleteKey(PREF_START_COUNTDOWN_TIMESTAMP);
        PlayerPrefs.DeleteKey(PREF_END_COUNTDOWN_TIMESTAMP);
    }
}

/*
 * Central analytics entry point, kept as a singleton. The first Init call, made from Awake, builds
 * one controller per analytics backend, creates the shared MLPAnalyticsData state, initialises
 * every controller and reports an install. The generic TrackEvent overloads fan out to each
 * enabled controller, while the nested static trackers build string dictionaries and send them
 * directly to the Localytics controller obtained through GetController. Level tracking depends on
 * call order: TrackStartLevel seeds Data.LevelData, TrackMove and TrackScore update it during
 * play, SetLevelCompleteStatus records the outcome, and TrackCompleteLevel reads it into End_level
 * before resetting it. Store tracking works the same way: StartStoreItemTrack records an item, and
 * TrackBuyLocalytics can fall back to the most recently recorded item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Match3.Scripts.Game.HUD;
using Match3;
using SimpleJSON;
using MyLittlePony;
using Match3.Scripts.Game;
using Match3.Scripts.Game.Control.Board;

/// <summary>
/// Wraps all analytics APIs we use and provides custom methods for easy use cases.
/// </summary>
public class MLPAnalyticsManager : Singleton<MLPAnalyticsManager>
{
	/// <summary>
	/// Shared per-session analytics state. LoadData creates it, so it stays null until Init has
	/// run. Every tracker that reads Instance.Data.LevelData depends on that having happened.
	/// </summary>
	public MLPAnalyticsData Data;
	/// <summary>
	/// Maps each backend type to its controller and is filled only by LoadData. Before that it is
	/// null, which is why the loops and GetController test it first. Dictionary.Add throws on a
	/// repeated key, so each type can be registered only once.
	/// </summary>
	protected Dictionary<MLPAnalyticsControllerType, MLPAnalyticsController> controllers = null;

	/// <summary>
	/// Makes Init run its body at most once per instance, so controllers are not rebuilt and the
	/// install event is not sent twice if Init is called again after Awake.
	/// </summary>
	protected bool isInitialized = false;

    /// <summary>
    /// The order matters here. LoadData must create the controller map before LoadControllers can
    /// initialise its entries, and TrackInstall comes last so every controller is already set up
    /// when it reports.
    /// </summary>
    public void Init()
    {
        if (!isInitialized)
        {
            isInitialized = true;

            LoadData();
            LoadControllers();

            TrackInstall();
        }
    }

    void Awake()
    {
		Init();
    }

	private void OnApplicationPause (bool pauseStatus)
	{
	}

	/// <summary>
	/// Replaces the controller map and the analytics data with new instances. Calling it again
	/// drops any level or store state gathered so far, and the new controllers are not initialised
	/// until LoadControllers runs.
	/// </summary>
	public void LoadData()
	{
		this.controllers = new Dictionary<MLPAnalyticsControllerType, MLPAnalyticsController> ();
		this.controllers.Add (MLPAnalyticsControllerType.Flurry, new MLPFlurryController());
		this.controllers.Add (MLPAnalyticsControllerType.Localytics, new MLPLocalyticsController());
		this.controllers.Add (MLPAnalyticsControllerType.Facebook, new MLPFacebookAnalyticsController());
		this.controllers.Add (MLPAnalyticsControllerType.DFP, new MLPGoogleDFPController());
		this.controllers.Add(MLPAnalyticsControllerType.Kochava, new MLPKochavaController());

		this.Data = new MLPAnalyticsData ();
        this.Data.Init();
	}

	/// <summary>
	/// Passes the same JSON to every registered controller, whether or not it is enabled. Nothing
	/// happens when the JSON is null or LoadData has not run yet.
	/// </summary>
	public void LoadRemoteData (JSONNode jsonData)
	{
		if (jsonData != null && this.controllers != null) {
			foreach (MLPAnalyticsControllerType controllerType in this.controllers.Keys) {
				MLPAnalyticsController controller = this.controllers [controllerType];
				controller.LoadRemoteData (jsonData);
			}
		}
	}
		
	/// <summary>
	/// Calls Init on every registered controller without checking IsEnabled, so the Localytics
	/// controller, for example, creates its listener even when disabled.
	/// </summary>
	public void LoadControllers() 
	{
		if (this.controllers != null) {
			foreach (MLPAnalyticsControllerType controllerType in this.controllers.Keys) {
				MLPAnalyticsController controller = this.controllers [controllerType];
				controller.Init ();
			}
		}
	}

	/// <summary>
	/// Returns null instead of throwing when the map is missing or the type was never registered.
	/// The trackers below cast and call the result directly, so a missing entry shows up there as a
	/// NullReferenceException.
	/// </summary>
	public MLPAnalyticsController GetController (MLPAnalyticsControllerType controllerType)
	{
		MLPAnalyticsController analyticsController = null;
		if (this.controllers != null && this.controllers.ContainsKey (controllerType)) {
			analyticsController = this.controllers [controllerType];
		}
		return analyticsController;
	}

	#region BaseDataMethods

    public void BindEvents()
    {

    }

    public void BindEvent(MLPAnalyticsEventType eventType)
    {
        switch (eventType)
        {

        }
    }

    public void UnBindEvents()
    {

    }

    public void UnBindEvent(MLPAnalyticsEventType eventType)
    {
        switch (eventType)
        {

        }
    }

	/// <summary>
	/// Only controllers whose IsEnabled is true receive the install call. MLPGoogleDFPController
	/// always reports true, so it is always included.
	/// </summary>
	public void TrackInstall()
	{
		if (this.controllers != null) {
			foreach (MLPAnalyticsControllerType controllerType in this.controllers.Keys) {
				MLPAnalyticsController controller = this.controllers [controllerType];
				if (controller.IsEnabled) {
					controller.TrackInstall ();
				}
			}
		}
    }
    
	/// <summary>
	/// Each enabled controller interprets the positional strings its own way. The Localytics
	/// controller, for instance, turns them into key/value pairs.
	/// </summary>
	public void TrackEvent(string eventName, params string[] eventParameters)
	{
		if (this.controllers != null) {
			foreach (MLPAnalyticsControllerType controllerType in this.controllers.Keys) {
				MLPAnalyticsController controller = this.controllers [controllerType];
				if (controller.IsEnabled) {
					controller.TrackEvent (eventName, eventParameters);
				}
			}
		}
	}

	/// <summary>
	/// The value and parameters go unchanged to each enabled controller. The Localytics controller
	/// keeps only the first parameter, as the key for eventValue.
	/// </summary>
	public void TrackEvent(string eventName, float eventValue, params string[] eventParameters)
	{
		if (this.controllers != null) {
			foreach (MLPAnalyticsControllerType controllerType in this.controllers.Keys) {
				MLPAnalyticsController controller = this.controllers [controllerType];
				if (controller.IsEnabled) {
					controller.TrackEvent (eventName, eventValue, eventParameters);
				}
			}
		}
    }

    #endregion


    #region Level completed resetting

    /// <summary>
    /// Static helpers for the mode referred to here as Discord. Their counters live in static
    /// fields, so they persist across levels for the life of the process.
    /// </summary>
    public class DiscordModeTracker
    {
		/// <summary>
		/// Holds the score that TrackScore reports. It stays 0 until SetTotalScore has been called.
		/// </summary>
		public static float totalScore = 0;
		/// <summary>
		/// The stored value is read from MLPScoreManager.Instance.CurrentScore at call time, not
		/// taken from the _score argument.
		/// </summary>
		public static void SetTotalScore ( float _score)
		{
			totalScore = MLPScoreManager.Instance.CurrentScore;
		}
		/// <summary>
		/// A running total that ContinuesUsed increases. Nothing here resets or clamps it.
		/// </summary>
		public static int totalUsedFriends;
		/// <summary>
		/// Worked example: 5 available friends and 2 already used gives 3 left. The result can drop
		/// below zero if more friends are used than are available.
		/// </summary>
		public static int GetFriendsLeft ()
		{
			int left = MLPContinueManager.Instance.TotalAvaiableFriends.Count - totalUsedFriends;
			return left;
		}

        /// <summary>
        /// Sends only a fixed Entered=true attribute, and only to the Localytics controller.
        /// </summary>
        public static void EnterLeaderBoard()
        {
            Dictionary<string, string> eventInfo = new Dictionary<string, string>();
            eventInfo.Add("Entered", "true");

            ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Discord_leaderboard_enter", eventInfo);
        }

		/// <summary>
		/// The total is increased before the leftover count is computed, so leftover_friends
		/// already includes this call. Example: 10 available, 3 used earlier, _moves 2 gives
		/// used_friends 2 and leftover_friends 5.
		/// </summary>
		public static void ContinuesUsed (int _moves)
		{
			totalUsedFriends += _moves;
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add("total_friends", MLPContinueManager.Instance.TotalAvaiableFriends.Count.ToString());
			eventInfo.Add("used_friends", _moves.ToString());
			eventInfo.Add("leftover_friends", GetFriendsLeft().ToString());
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Discord_continues_used", eventInfo);
		}

		public static void TrackScore ()
		{
			// The stored repeat count is reduced by one before sending. When the preference has
			// never been written, the default 0 makes this -1.
			int timesRepeated = PlayerPrefs.GetInt("pref_infinite_mode_times_repeated", 0)-1;
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add("Times_repeated", timesRepeated.ToString());
			eventInfo.Add("Score", totalScore.ToString());
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Discord_Score", eventInfo);
			
		}
		
    }
	public class DailyChallengeTracker {

		/// <summary>
		/// day is sent one-based (0 becomes "1"). level_id comes from the player's current level,
		/// not from any argument.
		/// </summary>
		public static void DailyChallengeInfo(string lastStoreItemData, int day, int timeInMinutes)
		{
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add("reward_id", lastStoreItemData);
			eventInfo.Add("level_id", MLPPlayerManager.Instance.GetCurrentLevel().ToString());
			eventInfo.Add("day", (day+1).ToString());
			eventInfo.Add("minutes", timeInMinutes.ToString());
			
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Daily_Challenge", eventInfo);
		}
	}
	
	public class FlowTracker {
		public static void FirstStartFlow (string step)
		{
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add("Flow", step);
			
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("First_Start_Flow", eventInfo);
		}

		// "Cuando abre un popup independientemente del tipo... se deberá lanzar (al menos de momento) un evento de tipo META." 
		public static void PopUpOpen(MLPPopUpType popUpId) {
			
			// Every popup is reported as a screen by default. The cases listed below share one
			// body that turns reporting off for those popup types.
			bool launchLocalytics = true;

			switch (popUpId) {
			case MLPPopUpType.LevelCompleteConfetti:
			case MLPPopUpType.LevelCompleteConfettiLandscape:
			case MLPPopUpType.LevelCompleteExtraActions:
			case MLPPopUpType.LevelCompleteExtraActionsLandscape:
					
			case MLPPopUpType.BoardTexts:
			case MLPPopUpType.FillTextBubbleLetter:
			case MLPPopUpType.BoardTextsLandscape:
				launchLocalytics = false;
				break;
			}			
			if (launchLocalytics) {
				((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController (MLPAnalyticsControllerType.Localytics)).TrackScreen (popUpId.ToString ());
			}
		}
		
		//“Map_interact”
		public static void MapInteract (string _id)
		{
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add("Element", _id);
			
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Map_interact", eventInfo);
		}
		
		// "Map_PopUP_Close"
		public static void MapClosePopUp (string _id)
		{
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add("PopUP_id", _id);
			
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Map_PopUP_Close", eventInfo);
		}

		/// <summary>
		/// Writes the pair to the Unity console as well as tagging Actionable_Map_Interaction.
		/// </summary>
		public static void ActionableInteraction (string _sourceElement, string _targetElement)
		{
			Debug.Log("- Source: " + _sourceElement + " - Target: " + _targetElement);
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add("SourceInteraction", _sourceElement);
			eventInfo.Add("TargetElement", _targetElement);

			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Actionable_Map_Interaction", eventInfo);
		}

	}
	public class SocialTracker {

        public const string FACEBOOK = "Facebook";

        /// <summary>
        /// Attaches the current A/B test string to every Social_Facebook event.
        /// </summary>
        public static void FacebookEventLocalytics(string type)
        {
            Dictionary<string, string> eventInfo = new Dictionary<string, string>();
            eventInfo.Add("Event", type);
            eventInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest());

            ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Social_Facebook", eventInfo);
        }

        /// <summary>
        /// LevelId is sent exactly as passed, without the +1 that LevelTracker applies to profile
        /// levels.
        /// </summary>
        public static void FacebookEventUnlockLocalytics(string type, string itemUnlocked, int levelId)
        {
            Dictionary<string, string> eventInfo = new Dictionary<string, string>();
            eventInfo.Add("Event", type);
            eventInfo.Add("Item", itemUnlocked);
            eventInfo.Add("LevelId", levelId.ToString());

            ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Social_Unlock_Facebook", eventInfo);
        }

    }
		
	public class LevelTracker {
		public const string PARAM_LEVEL 				= "Level";
		/// <summary>
		/// D4 pads the number to four digits, so 7 becomes "Level_0007".
		/// </summary>
		public const string PARAM_LEVEL_FORMAT 			= "Level_{0:D4}";
		public const string PARAM_COMPLETE_FORMAT 		= "Completed_{0:D4}";
		/// <summary>
		/// Prefixes the version with v, so "3" becomes "v3". CompleteLevel uses this.
		/// </summary>
		public const string PARAM_VERSION_FORMAT 		= "v{0}";
        public const string PARAM_STARTING_MOVES		= "Starting Moves";
		public const string PARAM_USED_MOVES			= "Used Moves";
		public const string PARAM_LEFTOVER_MOVES		= "Leftover Moves";
		public const string PARAM_CONTINUES				= "Continues";
		public const string PARAM_SCORE					= "Score";

		/// <summary>
		/// Converts gameplay seconds to whole minutes by truncating, so 150.0 seconds gives 2.
		/// </summary>
		public static int GetMinutesPlaying ()
		{
			int hoursPlaying = PlayerPrefs.GetInt ("HOURS_PLAYING");

			float gameplayTime = MLPGameTimeManager.Instance.GetGameplayTime();
			int minutesPlaying = (int)(gameplayTime/60.0f);
			return minutesPlaying;
		}

		/// <summary>
		/// Builds End_level from a snapshot of Data.LevelData. It has to run before ResetLevelData,
		/// which is the order TrackCompleteLevel uses.
		/// </summary>
		public static void CompleteLevel (int levelId)
		{			
			int nextLevelId = MLPPlayerManager.Instance.GetNextLevelId();
			string levelStatus = MLPAnalyticsManager.Instance.Data.LevelData.LevelStatus;
			float startingMoves = MLPAnalyticsManager.Instance.Data.LevelData.StartingMoves;
			int movesUsed = MLPAnalyticsManager.Instance.Data.LevelData.MovesUsed;
			int movesLeft = MLPAnalyticsManager.Instance.Data.LevelData.MovesLeft; 
			int continues = MLPAnalyticsManager.Instance.Data.LevelData.Continues;
			float score = MLPAnalyticsManager.Instance.Data.LevelData.Score;
			string levelVersion = null;
			
			// Overwrites the HOURS_PLAYING preference with the minutes value from
			// GetMinutesPlaying. The next line reads it back, and that value is sent as
			// Minutes_Playing.
			PlayerPrefs.SetInt("HOURS_PLAYING", LevelTracker.GetMinutesPlaying());
			
			int hoursPlaying = PlayerPrefs.GetInt("HOURS_PLAYING");
			
			// If INSTALL_DATE is missing or cannot be parsed, TryParse leaves installDate at
			// DateTime.MinValue. The hours-since-installation figures below then become very
			// large.
			DateTime installDate;
			DateTime.TryParse(PlayerPrefs.GetString("INSTALL_DATE"), out installDate);
		
			
			// Uses 1 when the player manager has no record for this level.
			int timesEntered = 0; 
			if(MLPPlayerManager.Instance.GetLevelInfo(levelId) != null)
				timesEntered = MLPPlayerManager.Instance.GetLevelInfo(levelId).TimesEntered;
			else 
				timesEntered = 1;
			
			// Passed is true when the player's next level differs from this level, meaning a level
			// already behind them was replayed. Example: next level 12, levelId 10 gives "True".
			bool complete = false;
			if(nextLevelId != levelId)
				complete = true;
			
			// Seconds since the startTime set by TrackStartLevel. If that was never set, startTime
			// is the default DateTime and the duration is very large.
			float levelDuration = (float)(DateTime.UtcNow - MLPAnalyticsManager.Instance.Data.LevelData.startTime).TotalSeconds;

			int lives = MLPPlayerManager.Instance.GetLives();
			int coins = MLPPlayerManager.Instance.GetMoney();
			 
			if (MLPAnalyticsManager.Instance.Data.LevelData.LevelInfo != null) {
				levelVersion = MLPAnalyticsManager.Instance.Data.LevelData.LevelInfo.GetLevelVersion();
			}
			
			// A known version becomes "v" plus the version. A missing LevelInfo or a null version
			// becomes "unknown".
			if (levelVersion != null) {
				levelVersion = string.Format(LevelTracker.PARAM_VERSION_FORMAT, levelVersion);
			} else {
				levelVersion = "unknown";
			}
			
			// Platform and Device Model both receive SystemInfo.deviceModel. The Level profile
			// attribute is stored as levelId+1, while the events below send levelId unchanged.
			LocalyticsUnity.Localytics.SetProfileAttribute("Platform", SystemInfo.deviceModel, LocalyticsUnity.Localytics.ProfileScope.Application);
			LocalyticsUnity.Localytics.SetProfileAttribute("Device Model", SystemInfo.deviceModel, LocalyticsUnity.Localytics.ProfileScope.Application);
			LocalyticsUnity.Localytics.SetProfileAttribute(LevelTracker.PARAM_LEVEL, (levelId+1).ToString (), LocalyticsUnity.Localytics.ProfileScope.Application);
			LocalyticsUnity.Localytics.SetProfileAttribute("Hours_playing", PlayerPrefs.GetInt("HOURS_PLAYING").ToString (), LocalyticsUnity.Localytics.ProfileScope.Application);
			LocalyticsUnity.Localytics.SetProfileAttribute("Hours_install", PlayerPrefs.GetInt("HOURS_INSTALL").ToString (), LocalyticsUnity.Localytics.ProfileScope.Application);
			LocalyticsUnity.Localytics.SetProfileAttribute("App_version",Application.version, LocalyticsUnity.Localytics.ProfileScope.Application);
				
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add(PARAM_LEVEL, levelId.ToString());	
			eventInfo.Add("Moves_used",movesUsed.ToString()); 
			eventInfo.Add("Starting_moves", startingMoves.ToString()); 
			eventInfo.Add("Moves_left", movesLeft.ToString());
			eventInfo.Add(PARAM_SCORE, score.ToString()); 
			eventInfo.Add(PARAM_CONTINUES, continues.ToString());
			eventInfo.Add("Level_version", levelVersion);
			eventInfo.Add("Duration", levelDuration.ToString());
			eventInfo.Add("Current_lives", lives.ToString()); 
			eventInfo.Add("Current_coins", coins.ToString()); 
			eventInfo.Add("Passed", complete.ToString());
			eventInfo.Add("TimesEntered", timesEntered.ToString());
			// F2 rounds to two decimals, so 26.5 hours becomes "26.50".
			eventInfo.Add("Hours_since_installation", (DateTime.UtcNow - installDate).TotalHours.ToString("F2"));
			eventInfo.Add("Minutes_Playing", hoursPlaying.ToString ());
			
			eventInfo.Add ("ObjetivesLeft", MLPGameManager.Instance.GetGoalsLeft ().ToString ());

			// Adds one GoalN entry per win condition, numbered from 0, and reports counts at or
			// below zero as "0". Example: [3, -1] gives Goal0=3 and Goal1=0.
			List<int> list = MLPGameManager.Instance.GetGoalsLeftByWinConditions ();
			
			if (list.Count > 0 && list != null) {
				for (int i = 0; i <= list.Count - 1; i++) {
					if (list [i] <= 0)
						eventInfo.Add ("Goal" + i.ToString (), "0");
					else
						eventInfo.Add ("Goal" + i.ToString (), list [i].ToString ());
				}
			}

			eventInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest());
			
			// Compared with EVENT_COMPLETE, which has the same text as
			// MLPLevelAnalyticsData.VALUE_COMPLETED. When the status is still empty, none of the
			// three checks adds Level_result.
			if(levelStatus.Equals(EVENT_COMPLETE))
			{
				eventInfo.Add("Level_result","Win");

				// Event Unlock_Level, only if player is completing the game atm. Player's current level will still be the current one.
				if(levelId == MLPPlayerManager.Instance.GetNextLevelId())
				{
					// Reached only when the level is still the player's next level, which means
					// Passed was sent as False above. The unlock event names the following level
					// (levelId+1) and sends hours since install unformatted, without F2.
					Dictionary<string, string> eventUnlockLevelInfo = new Dictionary<string, string>();
					eventUnlockLevelInfo.Add(PARAM_LEVEL, (levelId+1).ToString());
					eventUnlockLevelInfo.Add("Minutes_Playing", hoursPlaying.ToString());
					eventUnlockLevelInfo.Add("Hours_since_installation", (DateTime.UtcNow - installDate).TotalHours.ToString());
					eventUnlockLevelInfo.Add("Current_lives", lives.ToString()); 
					eventUnlockLevelInfo.Add("Current_coins", coins.ToString()); 
					eventUnlockLevelInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest());
					eventUnlockLevelInfo.Add("Fake", MLPPlayerManager.Instance.IsFakeUser().ToString());
					eventUnlockLevelInfo = AddTweakVersionParameter(eventUnlockLevelInfo);
					((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Unlock_level", eventUnlockLevelInfo);
				}
			}

			// EVENT_FAIL maps to Lose. An exit keeps its own text, "Exit", as the result.
			if (levelStatus.Equals(EVENT_FAIL))
				eventInfo.Add("Level_result","Lose");

			if (levelStatus.Equals(EVENT_EXIT))
				eventInfo.Add("Level_result",EVENT_EXIT);

			// These keys must not already be in the dictionary, because the helpers use Add, which
			// throws on a repeated key.
			eventInfo.Add("Fake", MLPPlayerManager.Instance.IsFakeUser().ToString());
			eventInfo = AddTweakVersionParameter(eventInfo);
			eventInfo = AddGameModeParameter(eventInfo);
			// Either empty or "_InfiniteMode", giving End_level or End_level_InfiniteMode.
			string gameModeSufix = GetGameModeSufix();
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("End_level" + gameModeSufix, eventInfo);

			
			// For levelId 42 only, also sends the engaged event through the Kochava and Facebook
			// controllers, in addition to End_level.
			if(levelId == 42)
			{
				((MLPKochavaController) MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Kochava)).TrackPlayerEngaged();	// Track Engaged External Affinity
				((MLPFacebookAnalyticsController) MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Facebook)).TrackPlayerEngaged();	// Track Engaged External Affinity
			
			}

		}

		/// <summary>
		/// Creates the A/B tests before any event reads GetStringValueForABTest, so ABTEST already
		/// includes them. Each call stores the current UTC time as INSTALL_DATE, replacing any
		/// earlier value that CompleteLevel and StartGameFirstTime measure from.
		/// </summary>
		public static void StartApp ()
		{
            MLPABTestManager.Instance.CreateABTest(MLPABTest.USER_199);
            MLPABTestManager.Instance.CreateABTest(MLPABTest.USER_COINS_PER_STARS);
            MLPABTestManager.Instance.CreateABTest(MLPABTest.USER_DAILY_CHALLENGE);

	        MLPPlayerManager.Instance.AddInitialCoins();


			DateTime now = DateTime.UtcNow;
			PlayerPrefs.SetString("INSTALL_DATE",now.ToString("yyyy/MM/dd HH:mm:ss"));
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add("Resolution",Screen.width.ToString()+"x"+Screen.height.ToString());
        	eventInfo.Add("Device", SystemInfo.deviceModel);
			eventInfo.Add("Memory",SystemInfo.systemMemorySize.ToString());
			eventInfo.Add("SO",SystemInfo.operatingSystem);
			eventInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest());
			
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("First_Time_entered", eventInfo);
			
			Dictionary<string, string> eventInfo2 = new Dictionary<string, string>();
			// Start_app always reports times_entered as "1".
			eventInfo2.Add("times_entered", "1");
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Start_app", eventInfo2);

		}

		public static void StartGameFirstTime ()
		{
			DateTime installDate;
			DateTime.TryParse(PlayerPrefs.GetString("INSTALL_DATE"), out installDate);
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			// Whole seconds, with fraction, since INSTALL_DATE. The same DateTime.MinValue
			// fallback applies when the date is absent.
			eventInfo.Add("Time", (DateTime.UtcNow - installDate).TotalSeconds.ToString());
			eventInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest());
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Time_to_appearLvl1", eventInfo);
		}

		/// <summary>
		/// Counts entries in two different places. For the player's next level, the in-memory
		/// NextLevelData counter is increased, and UpdateNextLevelData later copies it into the
		/// player record. For any other level, the stored player record is increased directly and
		/// Passed is set true. If no record exists, timesEntered stays 0 and Passed stays false.
		/// </summary>
		public static void StartLevel(int levelId)
		{
			bool newLevel = false;
			int lives = MLPPlayerManager.Instance.GetLives();
			int coins = MLPPlayerManager.Instance.GetMoney();
			int nextLevel = MLPPlayerManager.Instance.GetNextLevelId();
			// TrackStartLevel calls SetStartingMoves before this method, so the value is normally
			// set already. It is -1 only when this is called without that step.
			float startingMoves = MLPAnalyticsManager.Instance.Data.LevelData.StartingMoves;
			
			
			PlayerPrefs.SetInt("HOURS_PLAYING", GetMinutesPlaying ());
			int hoursPlaying = PlayerPrefs.GetInt("HOURS_PLAYING");
			int hoursInstall = PlayerPrefs.GetInt("HOURS_INSTALL");
		
			int timesEntered = 0;
			
			if(nextLevel == levelId)
			{
				timesEntered = MLPAnalyticsManager.Instance.Data.NextLevelData.UpdateTimesEntered();		
            }
			else
            {
				MLPPlayerLevelData lvlData = MLPPlayerManager.Instance.GetLevelInfo(levelId);
				if(lvlData != null)
				{
					MLPPlayerManager.Instance.GetLevelInfo(levelId).TimesEntered++;
					timesEntered = MLPPlayerManager.Instance.GetLevelInfo(levelId).TimesEntered;
					newLevel = true;
				}
			}
			
			// A timesEntered of 0 also triggers this, for example when level 1 is replayed without
			// a player record.
			if(levelId == 1 && timesEntered <= 1)
			{
				StartGameFirstTime();
			}

			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add(PARAM_LEVEL, levelId.ToString());
			eventInfo.Add("Starting_moves", startingMoves.ToString());
			eventInfo.Add("Minutes_playing", hoursPlaying.ToString ());
			// Sent as stored. GetInt returns 0 when HOURS_INSTALL has never been written.
			eventInfo.Add("Hours_since_installation", hoursInstall.ToString ());
			eventInfo.Add("Current_lives", lives.ToString ());
			eventInfo.Add("Current_coins", coins.ToString ());
			eventInfo.Add("Times_entered", timesEntered.ToString());
			eventInfo.Add("Passed", newLevel.ToString ());
			eventInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest());
			eventInfo.Add("Fake", MLPPlayerManager.Instance.IsFakeUser().ToString());
			eventInfo = MLPAnalyticsManager.AddGameModeParameter(eventInfo);
			eventInfo = AddTweakVersionParameter(eventInfo);
			string gameModeSufix = GetGameModeSufix();
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Start_level" + gameModeSufix, eventInfo);
			
		}
	}
	
	public class StoreTracker
	{
		/// <summary>
		/// Outcome of a store transaction. It is passed to the controllers' TrackBuy and sent as
		/// the purchase_state attribute.
		/// </summary>
		public enum PurchaseState
		{
			Restored,
			RestoredFailed,
			Failed,
			Cancelled,
			Success,
			NotVerified,
			ConsumePurchaseFailed,
		}

		/// <summary>
		/// Shared static status. StartStoreItemTrack resets it to NotVerified each time.
		/// </summary>
		public static PurchaseState State;

		public const string PARAM_SOURCE_MAIN_CURRENCY 				= "SourceMainCurrency";
		public const string PARAM_NO_FILTER_PURCHASE 				= "NotFilterPurchases";
		public const string PARAM_SINK								= "Sink_{0}";
		public const string PARAM_SOURCE_MOVES 						= "SourceMoves";
        public const string PARAM_PURCHASE                          = "Purchase"; 
        public const string PARAM_USE                               = "Use";
		public const string PARAM_IAPID								= "iap_id";
		public const string PARAM_REWARD							= "Reward";
		public const string PARAM_SOCIAL							= "Social";
		public const string PARAM_AMOUNT							= "amount_of_coins";
        public const string PARAM_REALMONEY                         = "RealMoney";
        public const string PARAM_VIRTUALMONEY                      = "VirtualCoin";
        public const string PARAM_WHY                               = "Why" ;
        public const string PARAM_LevelID                           = "LevelID";
        public const string PARAM_Level_version                     = "Level_version";
        public const string PARAM_LevelID_version_why                = "LevelID_version_why";
        /// <summary>
        /// Joins level and reason, so level 12 with reason "store" gives "12_store".
        /// </summary>
        public const string VALUE_LevelID_version_why                 = "{0}_{1}";
        /// <summary>
        /// The key contains the store ID. The value format below joins level, store ID and reason,
        /// for example "12_pack1_store".
        /// </summary>
        public const string PARAM_LevelID_version_iap_why            = "LevelID_version_{0}_why";
        public const string VALUE_LevelID_version_iap_why             = "{0}_{1}_{2}";
        public const string VALUE_IAP_WHY                             = "store";
        public const string PARAM_DAYX                              = "DayX";
		public const string PARAM_AMOUNT_MOVEMENTS                  = "amount_of_movements_buyed";
		public const string VALUE_PUZZLE_VERSION 					= "{0}_{1}";
		public const string PARAM_LEVEL_GOALS_LEFT 					= "level_goals_left";
		public const string VALUE_LEVEL_GOALS_LEFT 					= "{0}_{1}_{2}";
        public const string PARAM_MOVES_LEFT                        = "moves_left";
        public const string PARAM_MOVES_USED                        = "moves_used";
        public const string FAKE_PURCHASE = "fake_purchase";
        public const string PURCHASE_STATE = "purchase_state";
        public const string PARAM_PURCHASE_PROFILE                  = "Profile";
        public const string PARAM_VIDEO_REWARD_X2                   = "VideoRewardx2";

        public const string CONTINUE_BY_VIDEO = "ContinueByVideo";

        public const string PURCHASE_FAIL_MESSAGE = "PurchaseFailError";

		/// <summary>
		/// Both branches append the item to StoreData.StoreItemInfo; the flag only chooses the
		/// method. An Unknown source records the item Id as the source. Any other source records
		/// the enum name, for example MoreLife.
		/// </summary>
		public static void StartStoreItemTrack(MLPStoreItemData storeItem, bool continuable, MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource storeTrack)
		{
			Debug.Log("[MLPStoreManager] StartStoreItemTrack: " + storeItem.Id);
			State = PurchaseState.NotVerified;

			if (!continuable)
			{
				MLPAnalyticsManager.Instance.Data.StartBuy(storeItem);
			}
			else
			{
				MLPAnalyticsManager.Instance.Data.ContinueBuy(storeItem);
			}
	
			if (storeTrack == MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource.Unknown)
			{
				MLPAnalyticsManager.Instance.Data.SetSource(storeItem.Id);
			}
			else
			{
				MLPAnalyticsManager.Instance.Data.SetSource(storeTrack);
			}

			MLPAnalyticsManager.Instance.Data.SetIsContinuable(continuable);
		}
        
        public static void TrackPowerUpUsed(string powerUpID, bool isRechargable)
        {
	        // The game-mode suffix is added later, giving Sink_Use or Sink_Use_InfiniteMode.
	        string eventName = "Sink_Use";

	        Dictionary<string, string> eventInfo = new Dictionary<string, string>();

	        string levelId = MLPLevelManager.Instance.CurrentLevel.ToString();
	        // Reads LevelInfo from the analytics data. TrackStartLevel fills it from
	        // MLPLevelManager through Data.StartLevel.
	        string levelVersion = MLPAnalyticsManager.Instance.Data.LevelData.LevelInfo.GetLevelVersion();
	        eventInfo.Add(PARAM_LevelID, levelId);
	        eventInfo.Add(PARAM_Level_version, levelVersion);
	        eventInfo.Add(PARAM_MOVES_LEFT, MLPAnalyticsManager.Instance.Data.LevelData.MovesLeft.ToString());
	        eventInfo.Add(PARAM_MOVES_USED, MLPAnalyticsManager.Instance.Data.LevelData.MovesUsed.ToString());
	        eventInfo.Add("isRechagable", isRechargable.ToString());
	        eventInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest());
	        eventInfo.Add("Type", powerUpID);
	        eventInfo.Add("Booster/PowerUp", "PowerUp");
	        eventInfo.Add("Fake", MLPPlayerManager.Instance.IsFakeUser().ToString());
	        // The game-mode value is added before the tweak version. Both helpers use Add, so
	        // neither key may already be present.
	        eventInfo = MLPAnalyticsManager.AddGameModeParameter(eventInfo);
	        eventInfo = AddTweakVersionParameter(eventInfo);
	        
	        string gameModeSufix = GetGameModeSufix();
	        ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent(eventName + gameModeSufix, eventInfo);
        }

        /// <summary>
        /// Sends the same Sink_Use event as TrackPowerUpUsed but marks the item as a Booster. The
        /// rechargeable flag is derived here instead of being passed in.
        /// </summary>
        public static void TrackBoosterUsed(string boosterID)
        {
	        string eventName = "Sink_Use";

	        Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			bool isRechargable = false;
	        string levelId = MLPLevelManager.Instance.CurrentLevel.ToString();
	        string levelVersion = MLPAnalyticsManager.Instance.Data.LevelData.LevelInfo.GetLevelVersion();
	        eventInfo.Add(PARAM_LevelID, levelId);
	        eventInfo.Add(PARAM_Level_version, levelVersion);
	        eventInfo.Add(PARAM_MOVES_LEFT, MLPAnalyticsManager.Instance.Data.LevelData.MovesLeft.ToString());
	        eventInfo.Add(PARAM_MOVES_USED, MLPAnalyticsManager.Instance.Data.LevelData.MovesUsed.ToString());
	        eventInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest());
	        eventInfo.Add("Type", boosterID);
	        eventInfo.Add("Booster/PowerUp", "Booster");
	        eventInfo.Add("Fake", MLPPlayerManager.Instance.IsFakeUser().ToString());
	        eventInfo = MLPAnalyticsManager.AddGameModeParameter(eventInfo);
	        eventInfo = AddTweakVersionParameter(eventInfo);

			// Rechargeable is reported as true only while the current level is 8.
			if(MLPLevelManager.Instance.CurrentLevel == 8)
			{
				isRechargable = true;
			}
			eventInfo.Add("isRechagable", isRechargable.ToString());

	        string gameModeSufix = GetGameModeSufix();
	        ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent(eventName + gameModeSufix, eventInfo);
        }
        
        public static void TrackSocial(string network, string amount)
        {
	        // Concatenates to "SourceMainCurrencySocial".
	        string eventName = PARAM_SOURCE_MAIN_CURRENCY + PARAM_SOCIAL;
	        
	        Dictionary<string, string> eventInfo = new Dictionary<string, string>();
	        eventInfo.Add(PARAM_AMOUNT, amount);
	        eventInfo.Add(PARAM_WHY, network);
	        // withLevel false means the infinite-mode level counter is never used, so the value is
	        // either 0 or -1.
	        eventInfo = MLPAnalyticsManager.AddGameModeParameter(eventInfo, false);
	        string gameModeSufix = GetGameModeSufix();
	        ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent(eventName + gameModeSufix, eventInfo);
        }
		       
        public static void TrackPurchaseContinue(MLPContinuePack storeItem)
        {
            string eventName = PARAM_SOURCE_MOVES + PARAM_VIRTUALMONEY;

            Dictionary<string, string> eventInfo = new Dictionary<string, string>();

            // Moves bought equals moves used plus moves left minus starting moves. Example: 20
            // starting, 18 used, 5 left gives 3. This relies on TrackMove having kept MovesLeft
            // current.
            int amountOfMovementBuyed = MLPAnalyticsManager.Instance.Data.LevelData.MovesUsed + MLPAnalyticsManager.Instance.Data.LevelData.MovesLeft - (int)MLPAnalyticsManager.Instance.Data.LevelData.StartingMoves;
            var level_who = MLPLevelManager.Instance.CurrentLevel.ToString();
            var levelVersion = MLPAnalyticsManager.Instance.Data.LevelData.LevelInfo.GetLevelVersion();
			var goalsLeft = MLPGameManager.Instance.GetGoalsLeft().ToString();

            eventInfo.Add(PARAM_AMOUNT_MOVEMENTS, amountOfMovementBuyed.ToString());
			eventInfo.Add(PARAM_LevelID, level_who);
			eventInfo.Add(PARAM_Level_version, levelVersion);

			// Joins level, version and goals left with underscores, for example "12_2_3".
			eventInfo.Add(PARAM_LEVEL_GOALS_LEFT, string.Format(VALUE_LEVEL_GOALS_LEFT, level_who, levelVersion, goalsLeft));
			eventInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest());

            ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent(eventName, eventInfo);
        }

        /// <summary>
        /// Tags Source_Reward with the daily-reward streak from consecutiveTimes, the item amount
        /// and Id, and the video doubling state.
        /// </summary>
        public static void TrackReward(MLPStoreItemData storeItem, int videoRewardState)
        {
	        string eventName = "Source_Reward";

            Dictionary<string, string> eventInfo = new Dictionary<string, string>();
            eventInfo.Add(PARAM_DAYX, MLPDailyRewardManager.Instance.consecutiveTimes.ToString()); 
            eventInfo.Add(PARAM_AMOUNT, storeItem.Amount.ToString());
            eventInfo.Add(PARAM_WHY, storeItem.Id);
            eventInfo.Add(PARAM_VIDEO_REWARD_X2, videoRewardState.ToString());
            eventInfo.Add("ABTEST", MLPABTestManager.Instance.GetStringValueForABTest()); 

            ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent(eventName, eventInfo);
        }

        private static bool IsNotConsumableInApp(MLPStoreItemData storeItem)
        {
            // Only these three item Ids trigger the extra Source_ event in TrackBuyLocalytics.
            return storeItem.Id.Equals("Unlock_PowerUps") ||storeItem.Id.Equals("Starter_Pack") || storeItem.Id.Equals("MoreLives_Pack");
        }


		/// <summary>
		/// Finds the item in one of two ways. An explicit Id is looked up through MLPStoreManager;
		/// otherwise the last item recorded by StartStoreItemTrack is used. If neither gives an
		/// item, nothing is sent.
		/// </summary>
		public static void TrackBuyLocalytics(string itemIdToPurchase = "", PurchaseState state = PurchaseState.NotVerified,
			bool fakePurchase = false, PendingStoreTransactionData pendingTransaction = null, string failError = "")
		{	
				
			Debug.Log("[MLPStoreManager] 1- TrackBuyLocalytics: itemIdToPurchase: " + itemIdToPurchase);
			
            int LTV = 0;          
            string eventName = PARAM_SOURCE_MAIN_CURRENCY;
            
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();

			MLPAnalyticsData.MLPStoreAnalyticsData storeData = null;
			// Guards against the manager or its data not being created yet. storeData then stays
			// null and only an explicit Id can resolve an item.
			if (MLPAnalyticsManager.Instance != null && MLPAnalyticsManager.Instance.Data != null) {
				storeData = MLPAnalyticsManager.Instance.Data.StoreData;
			}

			MLPStoreItemData storeItem = null;

			if (!string.IsNullOrEmpty(itemIdToPurchase)) 
			{
				storeItem = MLPStoreManager.Instance.GetItem(itemIdToPurchase);
			} 
			else if (storeData != null && storeData.StoreItemInfo != null && storeData.StoreItemInfo.Count > 0) 
			{
				Debug.Log("[MLPStoreManager] 1.5 - tracking with storeData");
				storeItem = storeData.StoreItemInfo[storeData.StoreItemInfo.Count - 1];
			}


            if (storeItem != null) 
            {
	            Debug.Log("[MLPStoreManager] 2- TrackBuyLocalytics: storeItem: " + storeItem.Id);

		        string itemWhy = storeItem.Id;

		        // The flag is read and then cleared for every resolved item, including rewardable
		        // items that return early below. It therefore applies to one tracked purchase at
		        // most.
		        bool continueByVideo = PlayerPrefs.GetInt(CONTINUE_BY_VIDEO, -1) == 1;
		        
		        //reseting continue by video
		        PlayerPrefs.SetInt(CONTINUE_BY_VIDEO, 0);
		        
		        // The video-continue reason replaces the item Id only for ContinuePack items.
		        if (continueByVideo && storeItem.Type == MLPStoreItemType.ContinuePack)
		        {		     
			        itemWhy = "CP_Tier_8_VideoContinue";
		        }

		        string itemAmount = string.Empty;
                string iapStoreID = string.Empty;
                string level_who = MLPPlayerManager.Instance.GetLastCompletedLevelId().ToString();
                string abTest = MLPABTestManager.Instance.GetStringValueForABTest();
                string stateToString = state.ToString();
                
                // Rewardable items leave here, after the flag reset but before any event or
                // PayUser change.
                if (storeItem.IsRewardable)
                {
           	        return;		// track for video rewards should be make elsewhere (checkRewardVideoStarted())
                }
                
                if (storeItem.IsInAppItem())
                {
                    // Gives SourceMainCurrencyPurchaseRealMoney. The reason is the
                    // TRACK_STORE_ITEM_BOUGHT preference, or "store" when that is empty.
                    eventName += "PurchaseRealMoney";
                    string wasBought = PlayerPrefs.GetString("TRACK_STORE_ITEM_BOUGHT", null);
                    if (string.IsNullOrEmpty(wasBought))
                    {
	                    itemWhy = VALUE_IAP_WHY;
                    }
                    else
                    {
                        itemWhy = wasBought;


                    }
                    // Relies on IsInAppItem implying the item is an MLPInAppStoreItemData.
                    // Otherwise the cast throws.
                    iapStoreID = ((MLPInAppStoreItemData) storeItem).GetStoreID();                    itemAmount = ((MLPInAppStoreItemData) storeItem).Amount.ToString();
                    
                    eventInfo.Add(PARAM_IAPID, iapStoreID);
                    eventInfo.Add(string.Format(PARAM_LevelID_version_iap_why, iapStoreID), string.Format(VALUE_LevelID_version_iap_why,level_who,iapStoreID, itemWhy)); //Level when the purchase was made
                    eventInfo.Add(FAKE_PURCHASE, fakePurchase.ToString());
                    eventInfo.Add(PURCHASE_STATE, stateToString);

                    eventInfo.Add (PURCHASE_FAIL_MESSAGE, failError);

                    // Only in-app purchases get a lifetime value. Virtual purchases keep 0, so the
                    // Localytics controller skips the LTV upload for them.
                    LTV = MLPStoreManager.Instance.GetLTV(storeItem.Id);
                    
                    // PayUser is set to 1 for a real purchase and 0 for a fake one.
                    if (fakePurchase)
                    	PlayerPrefs.SetInt("PayUser", 0);
                    else
                    	PlayerPrefs.SetInt("PayUser", 1);
                }
                else	// virtual money purchase
                {
                    // Gives SourceMainCurrencyPurchaseVirtualCoin. Virtual purchases carry no
                    // iap_id, so TrackBuy methods keyed on iap_id ignore them.
                    string virtualMonetyEventName = PARAM_PURCHASE + PARAM_VIRTUALMONEY;
                    
                    eventName += virtualMonetyEventName;                                                            
                    itemAmount = storeItem.Amount.ToString();
                }
                
                // when buying from the profile pop up, the current level is not the level when the player bought
                if (pendingTransaction != null)
                {
	                // A pending transaction's level replaces the last completed level from here
	                // on. The in-app key added above was already built with the earlier value.
	                level_who = pendingTransaction.LevelID;
                }
                
                // Scene index 1 is reported as Profile. Every other index is reported as Game.
                int currentLevel = Application.loadedLevel;
				string whereItWasBought = string.Empty;
                if (currentLevel == 1)
                {
	                whereItWasBought = PARAM_PURCHASE_PROFILE;
                }
                else
                {
	                whereItWasBought = "Game";
                }
                
                eventInfo.Add(PARAM_AMOUNT, itemAmount);
                eventInfo.Add(PARAM_WHY, itemWhy);
                eventInfo.Add(PARAM_LevelID, level_who);
                eventInfo.Add(PARAM_LevelID_version_why, string.Format(VALUE_LevelID_version_why, level_who, itemWhy));
                eventInfo.Add("ABTEST", abTest);
                eventInfo.Add("Fake", MLPPlayerManager.Instance.IsFakeUser().ToString());
                eventInfo.Add(PARAM_PURCHASE_PROFILE, whereItWasBought);
                eventInfo = MLPAnalyticsManager.AddGameModeParameter(eventInfo);
                if (pendingTransaction != null)
                {
	                // Uses the indexer because AddGameModeParameter has just added this key, and
	                // Add would throw on the duplicate.
	                eventInfo["DiscordInfiniteMode"] = pendingTransaction.DiscordMode.ToString();
                }
                eventInfo = MLPAnalyticsManager.AddTweakVersionParameter(eventInfo);

                string gameModeSufix = GetGameModeSufix();
                ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackBuy(eventName + gameModeSufix, eventInfo, fakePurchase, LTV, state);
				Debug.Log("[MLPStoreManager] 3- TrackBuyLocalytics. Event: " + eventName);

				// The extra event name drops underscores from the Id, so Starter_Pack becomes
				// Source_StarterPack. It is not sent for restored purchases.
				if (IsNotConsumableInApp(storeItem) && state != PurchaseState.Restored)
				{
					// HOURS_PLAYING holds the minutes value written by LevelTracker, which is why
					// it is sent as Minutes_playing.
					int hoursPlaying =  PlayerPrefs.GetInt("HOURS_PLAYING");
					int hoursInstall =  PlayerPrefs.GetInt("HOURS_INSTALL");
					Dictionary<string, string> eventInfo2 = new Dictionary<string, string>();
					eventInfo2.Add(PARAM_LevelID,level_who);
					eventInfo2.Add("Minutes_playing",hoursPlaying.ToString());
					eventInfo2.Add("Hours_Since_installation",hoursInstall.ToString());
					eventInfo2.Add("Pony_ID",PlayerPrefs.GetInt("AvatarSelected").ToString());
					eventInfo2.Add("Fake", MLPPlayerManager.Instance.IsFakeUser().ToString());

					string eventName2 = "Source_{0}";
					string storeItemWithNoDash = storeItem.Id.Replace("_", string.Empty);
					((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent(string.Format(eventName2,storeItemWithNoDash), eventInfo2);		

				}

				Debug.Log("[MLPStoreManager] 4- TrackBuyLocalytics Finished.");
            }
		}
	}
	
	#endregion

	#region Challenges


	#endregion

	/// <summary>
	/// Level outcome strings. SetLevelCompleteStatus stores one of them, and CompleteLevel compares
	/// against them to choose Level_result.
	/// </summary>
	public const string EVENT_START = "Start";
	public const string EVENT_COMPLETE = "Complete";
	public const string EVENT_FAIL = "Fail";
	public const string EVENT_EXIT = "Exit";

	/// <summary>
	/// Modifies the dictionary passed in and returns it. TweakVersion is added only when tweaks are
	/// available, and a key that is already present makes Add throw.
	/// </summary>
	protected static Dictionary<string, string> AddTweakVersionParameter (Dictionary<string, string> dict)
	{
		if (dict != null && MLPTweakManager.Instance.HasTweaksAvailable ()) {
			dict.Add("TweakVersion", MLPTweakManager.Instance.GetTweakVersion());
		}
		return dict;
	}

	/// <summary>
	/// The value is -1 when the config is missing or the Discord mode is unavailable, and 0 when it
	/// is available. In infinite mode with withLevel set, it is the player's
	/// InfiniteModeLevelCounter, for example 4. A null dictionary is returned unchanged.
	/// </summary>
	protected static Dictionary<string, string> AddGameModeParameter (Dictionary<string, string> dict, bool withLevel = true)
	{
		if (dict != null)
		{
			int aux = MLPGameConfig.Instance != null && MLPGameConfig.Instance.DiscordModeAvaiable() ? 0 : -1;
			if (MLPGameConfig.Instance != null && MLPGameConfig.Instance.IsInfiniteMode() && withLevel)
			{
				aux = MLPPlayerManager.Instance.InfiniteModeLevelCounter;
			}
			dict.Add("DiscordInfiniteMode", aux.ToString());
		}
		return dict;
	}

	protected static string GetGameModeSufix ()
	{
		string gameModeSufix = string.Empty;
		// Event names get the "_InfiniteMode" suffix only in infinite mode. Otherwise the suffix
		// is empty.
		if (MLPGameConfig.Instance.IsInfiniteMode ()) {
			gameModeSufix = "_InfiniteMode";
		}
		return gameModeSufix;
	}

	/// <summary>
	/// Does nothing when mapReward is null. countdown is sent as given, under the key "seconds".
	/// </summary>
	public void TrackMapReward (MLPMapRewardLevelData mapReward, string rewardID, bool taken, double countdown)
	{
		if (mapReward != null) {
			string eventName = "Map_Reward_End";
			Dictionary<string, string> eventInfo = new Dictionary<string, string> ();

			eventInfo.Add ("reward_id", rewardID);
			eventInfo.Add ("level_id", mapReward.Id.ToString ());
			eventInfo.Add ("seconds", countdown.ToString ());
			eventInfo.Add ("taken", taken.ToString ());
			eventInfo.Add("user_level_id",MLPPlayerManager.Instance.GetLastCompletedLevelId().ToString());
			((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController (MLPAnalyticsControllerType.Localytics)).TrackEvent (eventName, eventInfo);
		}
	}



	public void TrackCompleteLevel (int levelId)
	{		
		// CompleteLevel has to read LevelData before the reset below. Reversing the order would
		// send the reset defaults: -1 moves and score, 0 continues.
		LevelTracker.CompleteLevel (levelId);

		Data.ResetLevelData ();

	} 

    /// <summary>
    /// Copies the accumulated next-level entry count into the player record, raising it to at least
    /// 1. NextLevelData is then replaced with a fresh zero counter so the next level counts from
    /// scratch. The same object is returned after being changed; a null input is returned
    /// untouched.
    /// </summary>
    public MLPPlayerLevelData UpdateNextLevelData(MLPPlayerLevelData levelData)
    {
        MLPPlayerLevelData data = levelData;

        if (levelData != null && Data.NextLevelData != null)
        {
            data.TimesEntered = Data.NextLevelData.TimesEntered;
            if (data.TimesEntered == 0)
            {
                data.TimesEntered = 1;
            }
            Data.NextLevelData = new MLPAnalyticsData.MLPNextLevelAnalyticsData ();
        }

        return data;
    }

	/// <summary>
	/// Needs Data and Data.LevelData to exist. CompleteLevel later compares this string against the
	/// EVENT_ constants.
	/// </summary>
	public void SetLevelCompleteStatus (string status)
	{
		Data.LevelData.LevelStatus = status;
	}

	/// <summary>
	/// The steps run in a fixed order. StartLevel sets LevelInfo first. SetStartingMoves only takes
	/// effect while the value is still the -1 sentinel. LevelTracker.StartLevel reads
	/// StartingMoves, so it must run after that. MovesLeft is set last. When LoseConditions is
	/// null, only LevelInfo is updated and no Start_level event is sent.
	/// </summary>
	public void TrackStartLevel (int levelId)
	{
		if (Data != null)
        {
			
			Data.StartLevel (levelId);

			if (Match3BoardGameLogic.Instance.LoseConditions != null)
            {
				// Stays 0 when the lose condition is neither a rescue nor a move limit, so such
				// levels report 0 starting moves.
				var movesLeft = 0.0f;
				
				if (Match3BoardGameLogic.Instance.LoseConditions is RescueLoseCondition)
                {
					movesLeft = ((RescueLoseCondition)Match3BoardGameLogic.Instance.LoseConditions).MaxMoves;
				} else if (Match3BoardGameLogic.Instance.LoseConditions is MoveLoseCondition)
                {
					movesLeft = ((MoveLoseCondition)Match3BoardGameLogic.Instance.LoseConditions).MaxMoves;
				}
				
				Data.LevelData.SetStartingMoves (movesLeft);
                Data.LevelData.startTime = DateTime.UtcNow;
                MLPAnalyticsManager.LevelTracker.StartLevel (levelId);
                Data.LevelData.MovesLeft = (int)movesLeft;
			}
			
		}
	}
	/// <summary>
	/// Keeps only the latest score, which replaces the -1 default.
	/// </summary>
	public void TrackScore (float score)
	{

		if (Data != null)
        {
			Data.LevelData.Score = score;
		}
		
		
	}

	/// <summary>
	/// Counts a move only while a board exists and the game is not over. The default -1 keeps the
	/// previous MovesLeft and only increases MovesUsed.
	/// </summary>
	public void TrackMove(int movesLeft = -1)
	{
		if (Match3BoardGameLogic.Instance != null &&
			!Match3BoardGameLogic.Instance.IsGameOver &&
			Data != null)
        {
            Data.LevelData.UseMove ();
            if (movesLeft >= 0) {
				Data.LevelData.MovesLeft = movesLeft;
			}
		}
	}

	#region Actions that trigger events in Analytics

	/// <summary>
	/// Nothing is sent when MLPAchievementManager has no name for the Id.
	/// </summary>
	public void TrackAchievement (string achievementID)
	{
        string achievementName = MLPAchievementManager.Instance.GetName(achievementID);
        if (!string.IsNullOrEmpty(achievementName))
        {
            Dictionary<string, string> eventInfo = new Dictionary<string, string>();
            eventInfo.Add("achievement_id", achievementID);
            eventInfo.Add("achievement_name", achievementName);

            ((MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Achievement_Unlock", eventInfo);
        }
	}

	public void TrackContinue (MLPContinuePack continuePack)
	{
		if (Data != null)
        {
			// The continue is counted before the purchase event is sent.
			Data.LevelData.UseContinue ();
		}

		MLPAnalyticsManager.StoreTracker.TrackPurchaseContinue(continuePack);		
	}	

	public void TrackPowerUpUsed(string powerUpID, bool isRechargable)
    {
		// These wrappers forward to the static StoreTracker methods, so instance callers and
		// static callers share one implementation.
		MLPAnalyticsManager.StoreTracker.TrackPowerUpUsed(powerUpID, isRechargable);
	}

	public void TrackBoosterUsed(string boosterID)
	{
		MLPAnalyticsManager.StoreTracker.TrackBoosterUsed(boosterID);
	}

    public void TrackReward (MLPStoreItemData storeItem, int videoRewardState)
	{
        MLPAnalyticsManager.StoreTracker.TrackReward(storeItem, videoRewardState);
	}

	public void TrackSocial (string network, string amount)
	{		
		MLPAnalyticsManager.StoreTracker.TrackSocial(network, amount);
	}
	
	public void StartStoreItemTrack (MLPStoreItemData storeItem, bool continuable, MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource storeTrack)
	{
		MLPAnalyticsManager.StoreTracker.StartStoreItemTrack(storeItem, continuable, storeTrack);
	}

    #endregion

}

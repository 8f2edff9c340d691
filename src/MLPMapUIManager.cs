/*
 * Drives the adventure map screen: it finds or instantiates the map prefab for the current
 * chapter, places the camera and map player on the right level base, and routes map taps into
 * level selection or interactive elements. State handed over from other scenes travels through
 * PlayerPrefs keys, and the static getters delete each key as they read it by default, so
 * HandleOnLoadingComplete consumes those values once per map load. Init must run first; reusing a
 * map already in the scene calls HandleOnLoadingComplete directly, while a newly loaded map is
 * handled through the MLPMapScroll.OnLoadingComplete subscription made in OnEnable.
 * EnableSelection is the shared gate that popups, coroutines and chapter loads switch off while
 * the map is busy and back on when input may resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MLPMapUIManager : Singleton<MLPMapUIManager>
{
	/// <summary>
	/// PlayerPrefs keys that carry map state across scene loads; the first four are each read with
	/// a default of -1 by a matching static getter that deletes the key on read.
	/// </summary>
	public const string COMPLETED_LEVEL_PREF = "completed_level_pref";
	protected const string ZONE_TO_FOCUS_PREF = "zone_to_focus_pref";
	public const string COMPLETED_LEVEL_QUIT_FROM_CLOSE_PREF = "completed_level_quit_from_close_pref";
	public const string WAS_WINNER_LEVEL = "was_winner_level";
	/// <summary>
	/// Both end-game keys hold 0 or 1 and are only read and written in CheckEndGame.
	/// </summary>
	protected const string END_GAME_SHOWED_PREF = "end_game_showed_pref";
	public const string END_MUST_SHOW_END_GAME_PREF = "must_show_end_game_pref";
	/// <summary>
	/// Holds a comma-separated list of item ids whose unlock popup has already been shown; see
	/// PopUpShowed and AddPopUpToShowedList.
	/// </summary>
	protected const string UI_POPUPS_SHOWED = "pref_popups_showed";

	/// <summary>
	/// -1 means not yet resolved; Init calls GetCurrentChapter only while this is negative.
	/// </summary>
	public int CurrentChapter = -1;
	/// <summary>
	/// Checked by SelectLevel and HandleOnGesture; while false, taps on the map select nothing.
	/// </summary>
	public bool EnableSelection = true;
	public bool ShowAnimations = true;
	/// <summary>
	/// Set from the WAS_WINNER_LEVEL flag on each map load; when true, stars and map rewards are
	/// applied at once instead of after the player walks to a base.
	/// </summary>
	bool loadFromClose = false;

	public MLPMapScroll CurrentMap;
	public MLPMapBase CurrentMapBase;
	public MLPMapPlayer MapPlayer;
	/// <summary>
	/// Maps a chapter number to the Resources path of its map prefab; LoadMap ignores chapters
	/// missing from it.
	/// </summary>
	protected Dictionary<int, string> mapsDictionary;
	/// <summary>
	/// Set only when SelectLevel picks a playable level; StartSelectedLevel launches it.
	/// </summary>
	protected int selectedLevelId;
	protected TouchCamera2 touchCamera;
	protected MLPLevelBackgroundCamera LevelBackgroundCamera;
	protected bool showGrandFinale = false;

	public System.Action<bool> ShowMapAnimations;

	public void Init()
	{
		// The level manager is initialised before LoadMapsDictionary and GetCurrentChapter read
		// from it.
		Singleton<MLPAgeGateManager>.Instance.Init();
		MLPLevelManager.Instance.Init();
		LoadMapsDictionary();

		if (CurrentChapter < 0)
		{
			GetCurrentChapter();
		}

		// A map already in the scene is reused as is; otherwise LoadMap starts the asynchronous
		// load for the resolved chapter.
		CurrentMap = LoadExistingMap();
		if (CurrentMap == null)
		{
			LoadMap(CurrentChapter);
		}
		else
		{
			HandleOnLoadingComplete(CurrentMap);
		}

        // Caches the background camera that SelectLevel snapshots; if none is found, the snapshot
        // is skipped.
        LoadRenderCamera();
	}

    /// <summary>
    /// Each subscription here is removed in OnDisable, so a disabled manager receives none of these
    /// static events.
    /// </summary>
    protected virtual void OnEnable()
	{
		MLPMapScroll.OnLoadingComplete += HandleOnLoadingComplete;
		MLPPopUpManager.OnPopUpShowed += HandleOnPopUpShowed;
		MLPPopUpManager.OnPopUpDismissed += HandleOnPopUpDismissed;
		MLPLoadingManager.OnLoadingScreenFinished += HandleOnLoadingScreenFinished;
	}

	/// <summary>
	/// Runs after any scene's loading screen: the end-game check, the DFP ad handler and the daily
	/// reward check, which uses the last completed level.
	/// </summary>
	void HandleOnLoadingScreenFinished (int currentScene, int previous)
	{
		CheckEndGame (currentScene);

		(Singleton<MLPAnalyticsManager>.Instance.GetController (MLPAnalyticsControllerType.DFP) as 
			MLPGoogleDFPController).HandleOnLoadingScreenFinishedAds (currentScene, previous);

		int lastLevel = Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId ();
		Singleton<MLPDailyRewardManager>.Instance.CheckDailyRewardFeaturing (lastLevel);
	}

	protected virtual void OnDisable()
	{
		MLPMapScroll.OnLoadingComplete -= HandleOnLoadingComplete;
		MLPPopUpManager.OnPopUpShowed -= HandleOnPopUpShowed;
		MLPPopUpManager.OnPopUpDismissed -= HandleOnPopUpDismissed;
		MLPLoadingManager.OnLoadingScreenFinished -= HandleOnLoadingScreenFinished;
	}

	/// <summary>
	/// Text bubble popups leave the map interactive; every other popup type stops camera scrolling
	/// and level selection until HandleOnPopUpDismissed turns both back on. The camera is looked up
	/// again on each call, so the reference follows whatever camera the current scene holds.
	/// </summary>
	protected virtual void HandleOnPopUpShowed(MLPUIManager uiManager)
	{
		touchCamera = FindObjectOfType<TouchCamera2>();
		if(uiManager != null)
		{
			switch(uiManager.PopUpType)
			{
			case MLPPopUpType.FillTextBubble:
		    case MLPPopUpType.FillTextBubbleRight:
					break;
				default:
					if(touchCamera != null)
					{
						touchCamera.enableScroll = false;
					}
					EnableSelection = false;
					break;
			}
		}
	}

	protected virtual void HandleOnPopUpDismissed(MLPUIManager uiManager)
	{
		touchCamera = FindObjectOfType<TouchCamera2>();
		if(uiManager != null)
		{
			switch(uiManager.PopUpType)
			{
			case MLPPopUpType.FillTextBubble:
		    case MLPPopUpType.FillTextBubbleRight:
					break;
				default:
					if(touchCamera != null)
					{
						touchCamera.enableScroll = true;
					}
					EnableSelection = true;
					break;
			}
		}
	}

	/// <summary>
	/// Acts only when the level was won; the base is marked won with no animation.
	/// </summary>
	private void CheckStars(int levelID)
	{
		if (loadFromClose)
		{
			MLPMapBase currentLevelMapBase = FindMapBaseByLevelId(levelID);
			if ((currentLevelMapBase != null))
			{
				currentLevelMapBase.WinBaseWithoutAnimation();
			}
		}
	}

	/// <summary>
	/// The first block lights up an upcoming reward base: for example, with the last completed
	/// level 4 and a reward level 6 not yet won, base 6 gets EnableReward. A mapRewardLevelID of -1
	/// means no reward applies. The second block claims the current base's reward, at once after a
	/// win, otherwise when the player arrives there.
	/// </summary>
	private void CheckMapReward(int levelID)
	{
		int mapRewardLevelID;
		bool mostShowReward = Singleton<MLPTweakManager>.Instance.MustShowRewardInLevel(levelID, out mapRewardLevelID);
		if (mapRewardLevelID != -1
		    && Singleton<MLPPlayerManager>.Instance.PlayerData.GetLastCompletedLevel().Id < mapRewardLevelID
		    && !Singleton<MLPPlayerManager>.Instance.MapRewardWon(mapRewardLevelID))
		{
			MLPMapBase mapRewardLevel = FindMapBaseByLevelId(mapRewardLevelID);
			if (mapRewardLevel != null)
			{
				mapRewardLevel.EnableReward();
			}
		}

		if (CurrentMapBase != null && CurrentMapBase.HasMapReward())
		{
			if (loadFromClose)
			{
				MLPMapRewardController.OnMapRewardAdded += MLPMapRewardController_OnMapRewardAdded;
				CurrentMapBase.ClaimMapReward();
			}
			else
			{
				// Removing before adding keeps a single subscription when this runs again on a
				// later map load.
				MLPMapPlayer.OnArriveToMapBase -= HandleOnArriveToMapBaseClaimReward;
				MLPMapPlayer.OnArriveToMapBase += HandleOnArriveToMapBaseClaimReward;
			}
		}
	}

	/// <summary>
	/// Unsubscribes only on reaching a base that has a reward, so arrivals at other bases keep it
	/// waiting; the reward-added handler is hooked up before the claim so the chest popup can
	/// follow.
	/// </summary>
	private void HandleOnArriveToMapBaseClaimReward(MLPMapPlayer player, MLPMapBase mapBase)
	{
		if (mapBase != null && mapBase.HasMapReward())
		{
			MLPMapPlayer.OnArriveToMapBase -= HandleOnArriveToMapBaseClaimReward;
			MLPMapRewardController.OnMapRewardAdded += MLPMapRewardController_OnMapRewardAdded;
			mapBase.ClaimMapReward();
		}
	}
	
	protected virtual void HandleOnLoadingComplete (MLPMapScroll map)
	{
		if(map != null)
		{
			map.RefreshBases();
		}
		
		touchCamera = FindObjectOfType<TouchCamera2>();
		MapPlayer = FindObjectOfType<MLPMapPlayer> ();
		
		// Each getter deletes its key while reading, so these values apply to this load only.
		int zoneToFocus = GetZoneToFocus ();	
		int completedLevel = GetCompletedLevel();
		bool loadLevelFromClose = GetLoadLevelFromClose () > 0;
		loadFromClose = GetWasWinLevel () > 0;
		
		// Priority is a zone to focus, then a level completed in the level scene, and otherwise a
		// jump straight to the next level with no walking animation.
		if (zoneToFocus >= 0) 
		{
			StartGoingToZone (zoneToFocus);
		} 
		else if (completedLevel >= 0) 
		{
			StartGoingToNextLevel (completedLevel);
		} 
		else 
		{
			GoToNextLevelNow (loadLevelFromClose);
		}
		
		int currentLevelID = Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId ();
		if (CurrentMapBase != null) 
		{
			currentLevelID = CurrentMapBase.LevelId;
		}
		CheckStars (Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId ());
		CheckMapReward (Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId ());
		
		// For example, with TotalLevels 30 and next level id 30, animations stay off unless
		// completedLevel is above 0; a completed level 0 does not count.
		ShowAnimations = (completedLevel > 0) || Singleton<MLPPlayerManager>.Instance.GetNextLevelId() < MLPLevelManager.Instance.TotalLevels;

		MLPGameConfig.Instance.SetGameMode(MLPGameMode.Adventure);
	}

	/// <summary>
	/// Moves to the lowest level id in the zone; GoToLevel runs at once up to its first yield,
	/// placing the player there and focusing on the following base.
	/// </summary>
	void StartGoingToZone(int zoneToFocus)
	{
		MLPAdventureZoneData zoneData = MLPLevelManager.Instance.GetAdventureInfo(CurrentChapter).GetZone(zoneToFocus);
		int minLevelInZone = zoneData.GetMinLevelId();

		CurrentMapBase = FindMapBaseByLevelId(minLevelInZone);
		EnableSelection = false;
		
		StartCoroutine(GoToLevel(minLevelInZone));
	}

	/// <summary>
	/// Example: if the adventure's last level is 19, completing 18 walks the player to the next
	/// base, while completing 19 plays the adventure transition. A negative last level always takes
	/// the walking path.
	/// </summary>
	void StartGoingToNextLevel(int completedLevel)
	{	
		CurrentMapBase = FindMapBaseByLevelId(completedLevel);
		
		int adventureID = MLPLevelManager.Instance.GetAdventureForLevel(completedLevel);
		int lastLevelInAdventure = MLPLevelManager.Instance.GetAdventureLastLevelId(adventureID);
		
		if (lastLevelInAdventure < 0 || lastLevelInAdventure != completedLevel) 
		{
			MoveToNextBase(completedLevel);	
		}
		else 
		{
			StartCoroutine(GoToAdventureTransition(completedLevel, false, true));
		}
	}

	/// <summary>
	/// No animation: the player and the camera both teleport to the chosen base. The parameter, not
	/// the field of the same name, picks the base.
	/// </summary>
	public void GoToNextLevelNow(bool loadFromClose = false)
	{
		CurrentMapBase = FindNextLevelMapBase (loadFromClose);

		if (MapPlayer != null) 
		{
			MapPlayer.TeleportToMapBase (CurrentMapBase);
		}
		TeleportToCurrentMapBase ();
	}

	public void LoadRenderCamera()
	{
		LevelBackgroundCamera = FindObjectOfType<MLPLevelBackgroundCamera>();
	}
	
	/// <summary>
	/// Uses the adventure of the next level to play; if that lookup is negative, falls back to the
	/// adventure of the last completed level.
	/// </summary>
	public int GetCurrentChapter()
	{
		int currentLevel = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();
		CurrentChapter = MLPLevelManager.Instance.GetAdventureForLevel(currentLevel);
		
		if (CurrentChapter < 0)
		{
			int lastPlayedLevel = Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId();
			CurrentChapter = MLPLevelManager.Instance.GetAdventureForLevel(lastPlayedLevel);
		}

		return CurrentChapter;
	}

	public void LoadMapsDictionary()
	{
		mapsDictionary = MLPLevelManager.Instance.GetMapsPrefabs();
	}
	
	/// <summary>
	/// The transition popup appears only when requested and the chapter changes, and then the zone
	/// goes to the popup config instead of the pref. Otherwise the zone pref is written before
	/// LoadMap so the next HandleOnLoadingComplete focuses on it.
	/// </summary>
	public void LoadMapAndGoToZone(int chapter, int zoneToFocus, bool showTransition = false, MLPMapScroll preloadedMap = null)
	{
		bool mustShowAdventureTransition = showTransition && !(CurrentChapter == chapter);
		
		if(mustShowAdventureTransition)
		{
			ShowAdventureTransition(chapter, zoneToFocus, -1);
		}
		else
		{
			SetZoneToFocus(zoneToFocus);
			LoadMap(chapter, preloadedMap);
		}		
	}

	/// <summary>
	/// A null dictionary or an unknown chapter does nothing; the same chapter with a map already
	/// loaded reruns the completion handling in place.
	/// </summary>
	public void LoadMap(int chapter, MLPMapScroll preloadedMap = null)
	{
		if(mapsDictionary != null)
		{
			if(mapsDictionary.ContainsKey(chapter))
			{
				if(CurrentChapter != chapter || CurrentMap == null)
				{
					StartCoroutine(LoadMapCoroutine(chapter, preloadedMap));
				}
				else
				{
					HandleOnLoadingComplete(CurrentMap);
					EnableSelection = true;
				}
			}
		}
	}
		
	/// <summary>
	/// The old map is destroyed first, and the end-of-frame wait lets Unity's deferred Destroy
	/// finish before the new map is created. A preloaded map is copied; otherwise the chapter's
	/// prefab is loaded from Resources. The map is activated one frame later and selection resumes
	/// a frame after that.
	/// </summary>
	protected IEnumerator LoadMapCoroutine(int chapter, MLPMapScroll preloadedMap = null)
	{
		DeleteCurrentMap();
		
		yield return new WaitForEndOfFrame();
		
		CurrentChapter = chapter;

		if (preloadedMap != null)
		{
			CurrentMap = Instantiate(preloadedMap) as MLPMapScroll;
		}
		else
		{
			CurrentMap = (Instantiate(Resources.Load(mapsDictionary[chapter], typeof(GameObject)))as GameObject).GetComponent<MLPMapScroll>();
		}
					
		yield return new WaitForEndOfFrame();
		if(CurrentMap != null)
		{
			CurrentMap.gameObject.SetActive(true);	
		}
			
		yield return new WaitForEndOfFrame();
		EnableSelection = true;
	}
	
	protected MLPMapScroll LoadExistingMap()
	{
		return FindObjectOfType<MLPMapScroll>();
	}
	
	/// <summary>
	/// FindObjectsOfType skips inactive objects, so DeleteCurrentMap also destroys CurrentMap
	/// explicitly to cover a map that is still inactive.
	/// </summary>
	protected void DeleteExistingMaps()
	{
		MLPMapScroll[] maps = FindObjectsOfType<MLPMapScroll>();
		foreach(MLPMapScroll map in maps)
		{
			Destroy(map.gameObject);
		}
	}

	public void DeleteCurrentMap()
	{
		DeleteExistingMaps();
		if(CurrentMap != null)
		{
			Destroy(CurrentMap.gameObject);
		}
	}

	public MLPPlayerLevelData GetPlayerLevelInfo(int levelId)
	{
		return Singleton<MLPPlayerManager>.Instance.GetLevelInfo(levelId);
	}

	public MLPPlayerLevelData GetCurrentLevel()
	{
		MLPPlayerLevelData data = null;
		int currentLevelId = Singleton<MLPPlayerManager>.Instance.GetCurrentLevel();
		data = Singleton<MLPPlayerManager>.Instance.GetLevelInfo(currentLevelId);
		return data;
	}

	/// <summary>
	/// A base locked by stars opens the buy-coins popup in the matching orientation instead of
	/// selecting; otherwise a background snapshot is taken before selection.
	/// </summary>
	public void SelectLevel(MLPMapBase mapBase)
	{
		if(mapBase != null)
		{
			if(!mapBase.IsLockedByStars)
			{
				if(LevelBackgroundCamera != null)
				{
					LevelBackgroundCamera.TakeSnapshot();
				}

				SelectLevel(mapBase.LevelId, mapBase.clickSound);
			}
			else
			{
				MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyCoinsPortrait,
				                                        MLPPopUpType.BuyCoinsLandscape, true);
			}

		}
	}
	
	/// <summary>
	/// The checks run in order. A pending first-day prize wins over everything and stores the level
	/// id for the new-item popup. Next comes a one-time unlock popup for the level's item, which
	/// needs power-ups still locked and a level not behind the last completed one (last completed
	/// 7: level 7 passes, level 5 does not). Otherwise a playable level is selected, and reading
	/// the quit-from-close flag clears it, so only a flagged selection skips the level info popup.
	/// </summary>
	public void SelectLevel(int levelId, AudioClip selectClip = null)
	{
		MLPLevelData levelData = MLPLevelManager.Instance.GetLevelInfo(levelId);

		if (MLPUIUtils.MustClaimFirstDayPrize())
		{
			PlayerPrefs.SetInt("Unlock_Item_Selected_Level_Pref", levelId);
			Singleton<MLPPopUpManager>.Instance.ShowNewItem(true);
			Singleton<SoundManager>.Instance.Play(selectClip);
		}
		else if(levelData != null)
		{
			string itemToUnlock = levelData.ItemToShow;
			
			if(!string.IsNullOrEmpty(itemToUnlock) && 
			   !Singleton<MLPPlayerManager>.Instance.HasPowerUpsUnlocked() &&
			   !PopUpShowed(itemToUnlock) &&
			   Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId() <= levelId)
			{
				PlayerPrefs.SetInt("Unlock_Item_Selected_Level_Pref", levelId);
				Singleton<MLPPopUpManager>.Instance.ShowNewItem(true);
				Singleton<SoundManager>.Instance.Play(selectClip);
				AddPopUpToShowedList(itemToUnlock);
			}
			else
			{
				if(EnableSelection && IsPlayable(levelId))
				{
                    selectedLevelId = levelId;
					MLPLevelManager.Instance.SetLevel(levelId);

					if(GetLoadLevelFromClose(true) <= 0)
					{
						Singleton<MLPPopUpManager>.Instance.ShowLevelInfo(true);
						Singleton<SoundManager>.Instance.Play(selectClip);
					}
				}
			}
		}
	}

	/// <summary>
	/// One-shot handler that removes itself; the chest popup waits 2 seconds after a win, otherwise
	/// it shows immediately. ShowChestReward is reached by name through Invoke, so renaming it
	/// breaks this call.
	/// </summary>
	void MLPMapRewardController_OnMapRewardAdded(int levelID, string rewardID)
	{
		MLPMapRewardController.OnMapRewardAdded -= MLPMapRewardController_OnMapRewardAdded;
		Debug.LogError("[MapReward win] level: " + levelID + " - reward" + rewardID);
		float showReward = 0.0f;
		if (loadFromClose)
		{
			showReward = 2.0f;
		}
		MLPUIChestMapReward.PreConfig(rewardID, levelID);
		Invoke("ShowChestReward", showReward);
	}

	void ShowChestReward()
	{
		ShowPopup(MLPPopUpType.ChestMapReward);
	}

	/// <summary>
	/// Matches whole entries only: with "a,b" stored, "b" returns true and "c" returns false; an
	/// empty pref returns false.
	/// </summary>
	public bool PopUpShowed(string id_popup)
	{
		bool result = false;
		string popupsPref = PlayerPrefs.GetString(UI_POPUPS_SHOWED, string.Empty);
		if(!string.IsNullOrEmpty (popupsPref))
		{
			string[] popupsShowed = popupsPref.Split(',');
			for(int i=0;i<popupsShowed.Length;i++)
			{
				if(popupsShowed[i].Equals(id_popup))
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Appends without checking for duplicates and saves at once, so the list survives a quit.
	/// </summary>
	public void AddPopUpToShowedList(string id_popup)
	{
		string popupsPref = PlayerPrefs.GetString(UI_POPUPS_SHOWED, string.Empty);
		if(string.IsNullOrEmpty (popupsPref))
		{
			popupsPref = id_popup;
		}
		else
		{
			popupsPref += ("," + id_popup);
		}
		PlayerPrefs.SetString(UI_POPUPS_SHOWED, popupsPref);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Forces selection on first so SelectLevel's gate passes; MoveToNextBase and
	/// ContinueToNextLevel call this by name through Invoke after a delay.
	/// </summary>
	public void SelectCurrentMapBaseLevel()
	{
		EnableSelection = true;
		if(CurrentMapBase != null)
		{
			SelectLevel(CurrentMapBase);
		}
	}
	
	public void StartSelectedLevel()
	{
		if(IsPlayable(selectedLevelId))
		{
			StartLevel(selectedLevelId);
		}
	}
	
	/// <summary>
	/// Playability is checked again before the level is set and the LEVEL scene is loaded.
	/// </summary>
	public void StartLevel(int levelId)
	{
		if(IsPlayable(levelId))
		{
			MLPLevelManager.Instance.SetLevel(levelId);
			Singleton<MLPLoadingManager>.Instance.SwitchScene(Scenes.LEVEL, false);
		}
	}
	
	/// <summary>
	/// Example: with next level 12 and CurrentChapter 2, level 12 in adventure 2 is playable, level
	/// 13 is not, and a level in adventure 3 is not. An unknown level id returns false.
	/// </summary>
	public bool IsPlayable(int levelId)
	{	
		bool result = false;
		
		int nextLevel = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();
		MLPLevelData levelData = MLPLevelManager.Instance.GetLevelInfo(levelId);
		if(levelData != null)
		{
			result = levelData.Id <= nextLevel && levelData.Adventure <= CurrentChapter;
		}
		return result;
	}
	
	public void StartStory(int storyId)
	{		
	}
	
	public void ShowPopup(MLPPopUpType popUpId)
	{
		Singleton<MLPPopUpManager>.Instance.Show(popUpId, false, false);
	}
	
	public void OnTap (TapGesture gesture)
	{
		HandleOnGesture(gesture);
	}
	
	/// <summary>
	/// A map base takes priority; otherwise both kinds of interactive element on the tapped object
	/// may act on the same tap.
	/// </summary>
	protected void HandleOnGesture(TapGesture gesture)
	{
		if(EnableSelection && gesture != null && gesture.Selection != null)
		{		
			MLPMapBase mapBase = gesture.Selection.GetComponent<MLPMapBase>();
			if(mapBase != null)
			{
				SelectLevel(mapBase);
			}
			else
			{
				MLPMapInteractableElement mapInteractableElement = gesture.Selection.GetComponent<MLPMapInteractableElement>();
				if(mapInteractableElement != null)
				{
					mapInteractableElement.PlayAction();
				}

				MLPMapInteractableElementGeneric mapInteractableElementGeneric = gesture.Selection.GetComponent<MLPMapInteractableElementGeneric>();
				
				if (mapInteractableElementGeneric != null)
				{
					mapInteractableElementGeneric.ExecuteAction(gesture);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first active base with the id, or null if none matches.
	/// </summary>
	protected MLPMapBase FindMapBaseByLevelId(int levelId)
	{
		MLPMapBase result = null;
		
		MLPMapBase[] mapsBases = FindObjectsOfType<MLPMapBase>();
		if(mapsBases != null && mapsBases.Length > 0)
		{
			for(int i=0, j=mapsBases.Length; i<j; i++)
			{
				MLPMapBase mapBase = mapsBases[i];
				if(mapBase.LevelId == levelId)
				{
					result = mapBase;
					break;
				}												 
			}
		}
		
		return result;	
	}

	/// <summary>
	/// Example: last played 5 with some level completed goes to 6, but after a quit from close it
	/// stays on 5. With TotalLevels 30 the target is clamped to 29. If several bases share the id,
	/// the last one found wins.
	/// </summary>
	protected MLPMapBase FindNextLevelMapBase(bool loadFromClose = false)
	{
		MLPMapBase result = null;

		MLPMapBase[] mapsBases = FindObjectsOfType<MLPMapBase>();
		if (mapsBases != null && mapsBases.Length > 0)
		{
			int levelToGo;
			int playedLevel = Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId();
			int completedLevel = Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId();
			if (!loadFromClose && completedLevel > (-1))
			{
				levelToGo = playedLevel + 1;
			}
			else
			{
				levelToGo = playedLevel;
			}

			int totalLevel = MLPLevelManager.Instance.TotalLevels - 1;
			if (levelToGo >= totalLevel)
			{
				levelToGo = totalLevel;
			}

			for (int i=0, j=mapsBases.Length; i<j; i++)
			{
				MLPMapBase mapBase = mapsBases[i];
				if (mapBase.LevelId == levelToGo)
				{
					result = mapBase;
				}												 
			}
		}
		
		return result;	
	}

	/// <summary>
	/// Ids at or above TotalLevels are clamped to TotalLevels, and the last matching base wins.
	/// </summary>
	protected MLPMapBase FindLevelMapBase(int levelID)
	{
		MLPMapBase result = null;

		MLPMapBase[] mapsBases = FindObjectsOfType<MLPMapBase>();
		if (mapsBases != null && mapsBases.Length > 0)
		{
			if(levelID >= MLPLevelManager.Instance.TotalLevels)
			{
				levelID = MLPLevelManager.Instance.TotalLevels;
			}
			for (int i=0, j=mapsBases.Length; i<j; i++)
			{
				MLPMapBase mapBase = mapsBases[i];
				if (mapBase.LevelId == levelID)
				{
					result = mapBase;
				}												 
			}
		}
		
		return result;
	}

	/// <summary>
	/// Both camera moves do nothing when the base or the cached camera is null; FocusOnMapBase
	/// focuses on the base's transform, while TeleportToMapBase jumps straight to its position.
	/// </summary>
	public void FocusOnMapBase(MLPMapBase mapBase)
	{
		if (mapBase != null && touchCamera != null)
		{
			touchCamera.FocusOnTransform(mapBase.transform);
		}
	}


	public void TeleportToMapBase(MLPMapBase mapBase)
	{
		if (mapBase != null && touchCamera != null)
		{
			touchCamera.TeleportTo(mapBase.transform.position);
		}
	}
	
	public void FocusOnCurrentMapBase()
	{
		FocusOnMapBase(CurrentMapBase);
	}
	
	public void TeleportToCurrentMapBase()
	{
		TeleportToMapBase(CurrentMapBase);
	}
	
	/// <summary>
	/// These setters write without saving; the values are consumed by the next
	/// HandleOnLoadingComplete.
	/// </summary>
	public static void SetCompletedLevel(int levelId)
	{
		PlayerPrefs.SetInt(COMPLETED_LEVEL_PREF, levelId);
	}
	
	public static void SetZoneToFocus(int zoneId)
	{
		PlayerPrefs.SetInt(ZONE_TO_FOCUS_PREF, zoneId);
	}
	
	/// <summary>
	/// Pass clean as false to read the value without deleting the key.
	/// </summary>
	public static int GetCompletedLevel(bool clean = true)
	{
		int result = PlayerPrefs.GetInt(COMPLETED_LEVEL_PREF, -1);
		
		if(clean)
		{
			PlayerPrefs.DeleteKey(COMPLETED_LEVEL_PREF);
		}
		
		return result;
	}
	
	public static int GetLoadLevelFromClose(bool clean = true)
	{
		int result = PlayerPrefs.GetInt(COMPLETED_LEVEL_QUIT_FROM_CLOSE_PREF, -1);
		
		if(clean)
		{
			PlayerPrefs.DeleteKey(COMPLETED_LEVEL_QUIT_FROM_CLOSE_PREF);
		}
		
		return result;
	}

	public static int GetWasWinLevel(bool clean = true)
	{
		int result = PlayerPrefs.GetInt(WAS_WINNER_LEVEL, -1);
		
		if(clean)
		{
			PlayerPrefs.DeleteKey(WAS_WINNER_LEVEL);
		}
		
		return result;
	}
	
	public static int GetZoneToFocus(bool clean = true)
	{
		int result = PlayerPrefs.GetInt(ZONE_TO_FOCUS_PREF, -1);
		
		if(clean)
		{
			PlayerPrefs.DeleteKey(ZONE_TO_FOCUS_PREF);
		}
		
		return result;
	}

	/// <summary>
	/// With a map player, the walk animation runs as a coroutine, and the zone decides whether the
	/// next level is shown on arrival. Without one, the next base is selected after 2 seconds,
	/// falling back to the completed level's base when no next base exists.
	/// </summary>
	protected void MoveToNextBase(int completedLevel)
	{
		if(MapPlayer != null)
		{
			EnableSelection = false;
			MLPAdventureZoneData zoneData = MLPLevelManager.Instance.GetAdventureInfo(CurrentChapter).GetZone
				(MLPLevelManager.Instance.GetZoneForLevel(completedLevel));
			
			bool mustShowActualLevel = zoneData != null ? zoneData.MustShowActualLevel(completedLevel+ 1) : false;
			StartCoroutine(ContinueToNextLevel(completedLevel, mustShowActualLevel));
			
		}
		else
		{
			EnableSelection = true;
			
			MLPMapBase nextLevelMapBase = FindMapBaseByLevelId(completedLevel + 1);
			
			if(nextLevelMapBase == null)
			{
				nextLevelMapBase = FindMapBaseByLevelId(completedLevel);
			}
			
			if(nextLevelMapBase != null)
			{
				CurrentMapBase = nextLevelMapBase;
				Invoke ("SelectCurrentMapBaseLevel", 2); 
			}
			
			FocusOnCurrentMapBase();
		}
	}

	/// <summary>
	/// Timeline: the player is placed on the completed base and blocked; after 1 second, a next
	/// base whose id equals the next level id counts as newly unlocked and may unlock its zone,
	/// otherwise the origin is shown completed. The camera then jumps to the next base, and 2
	/// seconds later the origin plays its win or replay animation. After another second the player
	/// walks on with selection off, or without a player the level is auto-selected after 3 seconds.
	/// </summary>
	protected IEnumerator ContinueToNextLevel(int levelId, bool mustShowActualLevel)
	{
		CurrentMapBase = FindMapBaseByLevelId(levelId);

		if(MapPlayer != null)
		{
			MapPlayer.TeleportToMapBase(CurrentMapBase);
			MapPlayer.MustShowActualLevel = mustShowActualLevel;
			MapPlayer.BlockBase(true);
		}

		MLPMapBase originBase = CurrentMapBase;
		MLPMapBase nextLevelMapBase = FindMapBaseByLevelId(levelId + 1);
		
		CurrentMapBase = nextLevelMapBase;
		
		yield return new WaitForSeconds(1);
		
		bool firstTimeUnlocked = nextLevelMapBase != null && nextLevelMapBase.LevelId == Singleton<MLPPlayerManager>.Instance.GetNextLevelId();
		
		if(firstTimeUnlocked)
		{
			originBase.ShowNormalBase();
			CurrentMapBase.ShowLockedBase();
			LevelFirstUnlockedTime(MLPLevelManager.Instance.GetLevelInfo(levelId));
		}
		else if (originBase != null)
		{
			originBase.ShowCompletedBase();
		}
		
		TeleportToCurrentMapBase();
		
		yield return new WaitForSeconds(2);
		
		if(originBase != null)
		{
			if(firstTimeUnlocked)
			{
				originBase.WinBase();
			}
			else
			{
				originBase.ReplayBase();
			}
		}
		
		yield return new WaitForSeconds(1);
		
		EnableSelection = true;
		
		if(nextLevelMapBase != null)
		{
			if(MapPlayer != null)
			{
				MapPlayer.MoveToMapBase(nextLevelMapBase, mustShowActualLevel);
				EnableSelection = false;
			}
			else if(mustShowActualLevel)
			{
				Invoke("SelectCurrentMapBaseLevel", 3);
			}
		}
		
		yield return null;
	}

	/// <summary>
	/// Same timeline for the last level of an adventure, but firstTimeUnlocked compares against the
	/// last completed level, and the transition popup then opens the next chapter at zone 0.
	/// </summary>
	protected IEnumerator GoToAdventureTransition(int levelId, bool mustShowActualLevel, bool adventureCompleted = false)
	{
		CurrentMapBase = FindMapBaseByLevelId(levelId);
		
		if(MapPlayer != null)
		{
			MapPlayer.TeleportToMapBase(CurrentMapBase);
			MapPlayer.MustShowActualLevel = mustShowActualLevel;
			MapPlayer.BlockBase(true);
		}

		yield return new WaitForSeconds(1);
		
		bool firstTimeUnlocked = Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId() == CurrentMapBase.LevelId;
		
		if(firstTimeUnlocked)
		{
			CurrentMapBase.ShowNormalBase();
		}
		else
		{
			CurrentMapBase.ShowCompletedBase();
		}
		
		TeleportToCurrentMapBase();
		
		yield return new WaitForSeconds(2);
		
		if(firstTimeUnlocked)
		{
			CurrentMapBase.WinBase();
		}
		else
		{
			CurrentMapBase.ReplayBase();
		}
		
		yield return new WaitForSeconds(2);

		EnableSelection = true;
		ShowAdventureTransition(CurrentChapter + 1, 0, levelId, adventureCompleted);
		
		yield return null;
	}

	/// <summary>
	/// The player stands on levelId while the camera focuses on the following base, which becomes
	/// CurrentMapBase.
	/// </summary>
	protected IEnumerator GoToLevel(int levelId)
	{
		CurrentMapBase = FindMapBaseByLevelId(levelId);
		
		if(MapPlayer != null)
		{
			MapPlayer.TeleportToMapBase(CurrentMapBase);
		}
		
		MLPMapBase nextLevelMapBase = FindMapBaseByLevelId(levelId + 1);
		CurrentMapBase = nextLevelMapBase;
		FocusOnCurrentMapBase();
		EnableSelection = true;
		
		yield return null;
	}

	/// <summary>
	/// A completed level id of 0 or more tells the popup a last level was finished;
	/// LoadMapAndGoToZone passes -1.
	/// </summary>
	protected void ShowAdventureTransition(int chapterToGo, int zoneToGo, int completedLevelId, bool adventureCompleted = false)
	{
		showGrandFinale = true;
		bool isLastAdventure = MLPLevelManager.Instance.IsLastAdventure(chapterToGo);


		bool lastLevelShow = completedLevelId >= 0;
		MLPAdventureCompletePopUp.PreConfig(chapterToGo, zoneToGo, lastLevelShow, adventureCompleted);

		MLPUIManager.ShowCorrectPopUp(MLPPopUpType.AdventureComplete, 
		                                          MLPPopUpType.AdventureCompleteLandscape, true);
	}

	/// <summary>
	/// The zone is marked unlocked only when the level manager reports that this level unlocks it.
	/// </summary>
	public void LevelFirstUnlockedTime(MLPLevelData levelInfo)
	{
		if(MLPLevelManager.Instance.CheckZoneUnlocked(levelInfo))
		{
			MLPLevelManager.Instance.ZoneUnlocked(levelInfo);
		}
	}

	/// <summary>
	/// With TotalLevels 30, the end-game popup shows once when the last played level is 29 or more,
	/// it was not shown before, the must-show flag is set and this is the map scene. Playing below
	/// the final level resets the shown flag so the popup can appear again.
	/// </summary>
	protected void CheckEndGame(int currentScene)
	{
		int currentLevel = Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId();
		int totalLevel = MLPLevelManager.Instance.TotalLevels - 1;
		bool showedEndGame = PlayerPrefs.GetInt(END_GAME_SHOWED_PREF, 0) == 0 ? false : true;
		bool mustShowEndGame = PlayerPrefs.GetInt(END_MUST_SHOW_END_GAME_PREF, 0) == 0 ? false : true;
		mustShowEndGame &= mustShowEndGame && (currentScene == Scenes.MAP_SCENE);
		if (currentLevel >= totalLevel && !showedEndGame && mustShowEndGame == true)
		{
			ShowPopup(MLPPopUpType.EndGame);
			PlayerPrefs.SetInt(END_GAME_SHOWED_PREF, 1);
			PlayerPrefs.SetInt(END_MUST_SHOW_END_GAME_PREF, 0);
		}
		else if (currentLevel < totalLevel)
		{
			PlayerPrefs.SetInt(END_GAME_SHOWED_PREF, 0);
		}
	}

	public int SelectedLevelId
	{
		get {return selectedLevelId; }
	}

	//to test
	public void TestCurrentChapter()
	{
		GetCurrentChapter();
	}
}

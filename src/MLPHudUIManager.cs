/*
 * Drives the in-level HUD. While enabled, it wires game, match-rule, shuffle, power-up and
 * tutorial events to handlers. On each game start or restart it reinitialises the win, lose, score
 * and power-up sub-controllers, and it turns game outcomes into popups. Showing and dismissing
 * popups toggles tile input and the pause button. The goals popup also starts a frame-rate check,
 * and that check later decides between the confetti and the plain level-complete popup. The
 * handlers set shared state such as IsGameFinished, the cached level data and the rechargeable
 * particle flag, which the back button, text and particle code then read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3;
using UnityEngine;
using UnityEngine.UI;

public class MLPHudUIManager : MLPUIManager
{
	// SUFFIXES: For resources
	public const string BACKGROUND_PORTRAIT_SUFFIX = "_Portrait";

	//--------
	// TEXTS:
	// Spike
	public const string SPIKE_BOARD_TEXT = "spike";
	// Twilight -> Destruction color
	public const string TWILIGHT_BOARD_TEXT = "rechargeable_destroy_color";

	public MLPHudPony HudPony;
	public MLPHudWinConditionsController WinConditionsController;
	public MLPHudLoseConditionsController LoseConditionsController;
	public MLPHudPowerUpController PowerUpController;
	public MLPHudScoreController ScoreController;
	public MLPHudSettingsController SettingsController;

	public GameObject RechargeableParticle;
	public Transform Background;
	/// <summary>
	/// Stays null until a background is instantiated; LoadBackground does nothing once it is set,
	/// so the background is built at most once per instance.
	/// </summary>
	protected Transform BackgroundInstance = null;

	/// <summary>
	/// Set true on a win, on win extra actions or on a loss, and reset by Init; while true,
	/// BackButtonAction does not offer the quit popup.
	/// </summary>
	public bool IsGameFinished = false;

	public RectTransform HudPonyPivot;

	/// <summary>
	/// Prevents the rechargeable particle from launching twice: LaunchShieldParticle sets it, and
	/// HandleOnConditionUpdated clears it only when progress drops below 1.
	/// </summary>
	bool rechargeableParticleLaunched = false;

	/// <summary>
	/// Null until StartCheckFPS creates one; when present, its reading decides whether the confetti
	/// popup may be shown.
	/// </summary>
	public FPSChecker fpsChecker;
	public Button PauseButton;
	public Text MovesText;

	/// <summary>
	/// Filled at the end of Init; while it is still null, ShowTexts falls back to the boss text.
	/// </summary>
	protected MLPLevelData level;
	public bool isPortrait = true;
	/// <summary>
	/// Cleared while the goals popup is on screen; Pause returns early whenever this is false.
	/// </summary>
	protected bool isPauseActive = true;
	public bool ShowLevelCompleteConfetti = true;

	/// <summary>
	/// Runs on every start and restart. It resets the finished flag and reinitialises the
	/// sub-controllers, then attaches the rechargeable power-up to the pony pivot and caches the
	/// current level data.
	/// </summary>
	public override void Init()
	{
		base.Init();

		IsGameFinished = false;

		int levelId = 0;

		//independient windows and lose conditions
		LoadWinConditions(levelId);
		LoadLoseConditions(levelId);

		if (ScoreController != null)
		{
			ScoreController.Init();
		}

		if (PowerUpController != null)
		{
			PowerUpController.Init();
		}

		MLPGameManager.Instance.InitRechargeablePowerUp(HudPonyPivot);
		
		level = MLPLevelManager.Instance.GetCurrentLevelInfo();
	} // Init()

	#region Events handling
	/// <summary>
	/// Builds the background before any start event, using the isPortrait field as set on the
	/// component (default true), and then initialises the legal advice link.
	/// </summary>
	protected override void Awake()
	{
		// Background
		LoadBackground(isPortrait);

		Singleton<MLPLegalAdviceManager>.Instance.Init();
	} // Awake()

	/// <summary>
	/// Every subscription here has a matching removal in OnDisable; adding one without the other
	/// leaves a handler attached to a static event after this object is disabled or destroyed. The
	/// sub-controllers then bind their own events, settings are initialised, and the pause button
	/// is refreshed before the base class runs.
	/// </summary>
	protected override void OnEnable()
	{
		Match3BoardGameLogic.OnStartGame += HandleOnStartGame;
		Match3BoardGameLogic.OnRestartGame += HandleOnRestartGame;
		Match3BoardGameLogic.OnWinExtraActions += HandleOnWinExtraActions;
		GameManager.OnGameOverLose += HandleOnGameOverLose;
		GameManager.OnGameOverWin += HandleOnGameOverWin;
		MLPSuperComboMatchRule.OnSuperComboCreated += HandleOnSuperComboCreated; 
		MLPMatchRuleIslandDestroyColor.OnCreateParasprite += HandleOnCreateParasprite;	
		MLPMatchRuleIslandLineCombo.OnCreateRay += HandleOnCreateRay;
		MLPMatchRuleIsland.OnCreateBomb += HandleOnCreateBomb;
		BoardShuffleController.OnBoardShuffleStarted += HandleOnBoardShuffleStarted;
		MLPRechargeablePowerUp.OnConditionCompleted += HandleOnConditionCompleted;
		MLPRechargeablePowerUp.OnConditionUpdated += HandleOnConditionUpdated;
		MLPTutorialManager.OnTutorialLevelEnded += MLPTutorialManager_OnTutorialLevelEnded;
		MLPTutorialManager.OnTutorialLevelStarted += MLPTutorialManager_OnTutorialLevelStarted;

		if (WinConditionsController != null) 
		{
			WinConditionsController.BindEvents();
		}
		if (LoseConditionsController != null)
		{
			LoseConditionsController.BindEvents();
		}
		if (ScoreController != null)
		{
			ScoreController.BindEvents();
		}
		if (PowerUpController != null)
		{
			PowerUpController.BindEvents();
		}

		if (SettingsController != null)
		{
			SettingsController.Init();
		}

		if (PauseButton != null)
		{
			InitPauseButton();
		}

		base.OnEnable();
	} // OnEnable()

	void MLPTutorialManager_OnTutorialLevelStarted (int id)
	{
	}

	/// <summary>
	/// After a tutorial level ends, the pause button is re-evaluated against the current game
	/// state.
	/// </summary>
	void MLPTutorialManager_OnTutorialLevelEnded (int id)
	{
		if (PauseButton != null)
		{
			InitPauseButton();
		}
	}

	protected override void HandLeOnOrientationChanged(GM3ScreenOrientation newOrientation)
	{
		base.HandLeOnOrientationChanged(newOrientation);
	}

	void HandleOnConditionUpdated (MLPRechargeablePowerUp rechargeablePU, float progress)
	{
		// Any progress below 1 re-arms the particle, so it can play again the next time the
		// condition completes.
		if (progress < 1.0)
		{
			rechargeableParticleLaunched = false;
		}
	}

	void HandleOnConditionCompleted (MLPRechargeablePowerUp rechargeablePU)
	{
		// Launches only when a particle object exists, none is already running, and the power-up
		// reports full progress.
		if (RechargeableParticle != null && !rechargeableParticleLaunched && rechargeablePU.Progress() >= 1.0)
		{
			StartCoroutine(LaunchShieldParticle(rechargeablePU));
		}
	}

	void HandleOnBoardShuffleStarted ()
	{
		// Shuffles that happen outside the Started state show no text.
		if (MLPGameManager.Instance.State == GameState.Started)
		{
			ShowTexts("No more moves");
		}
	}

	/// <summary>
	/// Bombs, rays and parasprites all show the board text in its non-super-combo form.
	/// </summary>
	void HandleOnCreateBomb (MatchRuleBase matchRule)
	{
		ShowTexts(false);
	}

	void HandleOnCreateRay (MatchRuleBase matchRule)
	{
		ShowTexts(false);
	}

	void HandleOnCreateParasprite (MatchRuleBase matchRule)
	{
		ShowTexts(false);
	}

	void HandleOnSuperComboCreated (SpecialTilesMatchRule matchRule, TileType tileType)
	{
		// Show super-combo texts
		ShowTexts(true);
	} // HandleOnSuperComboCreated()

	/// <summary>
	/// Start and restart both fully reinitialise the HUD through Init.
	/// </summary>
	protected virtual void HandleOnStartGame()
	{
		Init();
	} // HandleOnStartGame()

	protected virtual void HandleOnRestartGame()
	{
		Init();
	} // HandleOnRestartGame()

	protected void HandleOnWinExtraActions(WinExtraAction extraActions)
	{
		// Disable Pause button
		if(PauseButton != null)
		{
			PauseButton.interactable = false;
		}

		IsGameFinished = true;

		// The saved stars are read before AddCompletedLevel overwrites the level's saved data; a
		// level with no saved data counts as 0 stars.
		int prevStars = -1;
		MLPPlayerLevelData playerLevelData = Singleton<MLPPlayerManager>.Instance.GetLevelInfo(MLPLevelManager.Instance.CurrentLevel);
		if (playerLevelData == null)
		{
			// No saved data for this level yet
			prevStars = 0;
		}
		else
		{
			prevStars = playerLevelData.Stars;
		}
		PlayerPrefs.SetInt("pref_prev_stars", prevStars);

		AddCompletedLevel(); 

		ShowPopUp(MLPPopUpType.LevelCompleteExtraActions, true, false);
	} // HandleOnWinExtraActions()

	
	/// <summary>
	/// Records progress only in adventure mode: the map is told the level is complete, the score
	/// and stars are saved, and the level manager is set to the same level again.
	/// </summary>
	protected void AddCompletedLevel()
	{
		// Save the completed level if it was adventure or vs computer
		if (MLPGameConfig.Instance.IsAdventureMode())
		{
			// The map must increment its current level
			MLPMapUIManager.SetCompletedLevel(MLPLevelManager.Instance.CurrentLevel);

			// Save the completed level
			Singleton<MLPPlayerManager>.Instance.SaveLevel(MLPLevelManager.Instance.CurrentLevel, 
			                                               Singleton<MLPScoreManager>.Instance.CurrentScore, 
			                                               Singleton<MLPScoreManager>.Instance.CurrentStars );
			MLPLevelManager.Instance.SetLevel(MLPLevelManager.Instance.CurrentLevel);
		}
	}

	/// <summary>
	/// Mirrors OnEnable by removing every static subscription and unbinding the four
	/// sub-controllers; the settings controller has no unbind step.
	/// </summary>
	protected override void OnDisable()
	{
		Match3BoardGameLogic.OnStartGame -= HandleOnStartGame;
		Match3BoardGameLogic.OnRestartGame -= HandleOnRestartGame;
		GameManager.OnGameOverLose -= HandleOnGameOverLose;
		GameManager.OnGameOverWin -= HandleOnGameOverWin;
		Match3BoardGameLogic.OnWinExtraActions -= HandleOnWinExtraActions;
		MLPSuperComboMatchRule.OnSuperComboCreated -= HandleOnSuperComboCreated; 
		MLPMatchRuleIslandDestroyColor.OnCreateParasprite -= HandleOnCreateParasprite;	
		MLPMatchRuleIslandLineCombo.OnCreateRay -= HandleOnCreateRay;
		MLPMatchRuleIsland.OnCreateBomb -= HandleOnCreateBomb;
		BoardShuffleController.OnBoardShuffleStarted -= HandleOnBoardShuffleStarted;
		MLPRechargeablePowerUp.OnConditionCompleted -= HandleOnConditionCompleted;
		MLPRechargeablePowerUp.OnConditionUpdated -= HandleOnConditionUpdated;
		MLPTutorialManager.OnTutorialLevelEnded -= MLPTutorialManager_OnTutorialLevelEnded;
		MLPTutorialManager.OnTutorialLevelStarted -= MLPTutorialManager_OnTutorialLevelStarted;
		
		if (WinConditionsController != null) 
		{
			WinConditionsController.UnBindEvents();
		}
		if (LoseConditionsController != null)
		{
			LoseConditionsController.UnBindEvents();
		}
		if (ScoreController != null)
		{
			ScoreController.UnBindEvents();
		}
		if (PowerUpController != null)
		{
			PowerUpController.UnBindEvents();
		}

		base.OnDisable();
	} // OnDisable()
	#endregion Events handling

	/// <summary>
	/// Besides the base popups, preloads the confetti popup in its portrait or landscape variant
	/// according to the orientation.
	/// </summary>
	protected override void PreloadPopUps(GM3ScreenOrientation orientation, bool checkOrientation = true)
	{
		base.PreloadPopUps(orientation, checkOrientation);

		PreloadCorrectPopUp(MLPPopUpType.LevelCompleteConfetti,
		                    MLPPopUpType.LevelCompleteConfettiLandscape,
		                    orientation,
		                    checkOrientation);
	}

	protected override void HandleOnPopUpShowed(MLPUIManager uiManager)
	{
		base.HandleOnPopUpShowed(uiManager);

		// Any popup other than None or the board texts blocks tile input while it is on screen.
		if (uiManager != null && uiManager.PopUpType != MLPPopUpType.None && uiManager.PopUpType != MLPPopUpType.BoardTexts)
		{
			AbstractTileInput.Instance.DisableInput();
		}

		// The goals popup blocks pausing and starts the frame-rate check that
		// CanShowLevelCompleteConfetti reads later.
		if(uiManager.PopUpType == MLPPopUpType.Goals || uiManager.PopUpType == MLPPopUpType.GoalsLandscape)
		{
			// Disable the pause button
			isPauseActive = false;

			StartCheckFPS();
		}
	} // HandleOnPopUpShowed()

	protected override void HandleOnPopUpDismissed(MLPUIManager uiManager)
	{
		base.HandleOnPopUpDismissed(uiManager);

		if(uiManager.PopUpType == MLPPopUpType.Goals || uiManager.PopUpType == MLPPopUpType.GoalsLandscape)
		{
			// Enable the pause button
			isPauseActive = true;
		}

		// Dismissing the pause popup while the board is still paused calls PauseGame again to
		// resume play.
		if ((uiManager.PopUpType == MLPPopUpType.Pause || uiManager.PopUpType == MLPPopUpType.PauseLandscape) && Match3BoardGameLogic.Instance.isPaused)
		{
			// Resume the game the pause button paused
			MLPGameManager.Instance.PauseGame(PauseButton);
		}

		// Re-enables input for every popup except the board texts, matching the disable in
		// HandleOnPopUpShowed.
		if (uiManager != null && uiManager.PopUpType != MLPPopUpType.BoardTexts)
		{
			AbstractTileInput.Instance.EnableInput();
		}

		if (PauseButton != null)
		{
			// Called by name 0.1 seconds later, so renaming InitPauseButton silently stops this
			// refresh.
			Invoke("InitPauseButton", 0.1f);
		}
	} // HandleOnPopUpDismissed()

	public override void BackButtonAction(bool thereArePopUpsInQueue)
	{
		// Offers the quit popup only when no popups are queued and the game is still running.
		if (!thereArePopUpsInQueue && !IsGameFinished)
		{
			QuitLevel();
		}
	} // BackButtonAction()

	/// <summary>
	/// The button is interactable only while the game state is Started; in any other state it is
	/// disabled.
	/// </summary>
	protected void InitPauseButton()
	{
		if (PauseButton != null)
		{
			// Unable the button until the user dismiss the popup
			if(MLPGameManager.Instance.State != GameState.Started)
			{
				// Disable the pause button
				PauseButton.interactable = false;
			}
			else
			{
				// Enable the pause button
				PauseButton.interactable = true;
			}
		}
	} // InitPauseButton()

	#region Background
	/// <summary>
	/// Prefers the level's own background path and falls back to its zone's path. In portrait the
	/// suffix is added only if missing, so Forest becomes Forest_Portrait while Forest_Portrait
	/// stays unchanged. If both paths are empty, no background is created.
	/// </summary>
	private void LoadBackground(bool isPortrait)
	{
		if (Background != null && BackgroundInstance == null)
		{			
			int levelId = MLPLevelManager.Instance.CurrentLevel;

			MLPLevelData levelData = MLPLevelManager.Instance.GetLevelInfo(levelId);
			string levelBackgroundPath = levelData.GetBackgroundPath();

			if (!String.IsNullOrEmpty(levelBackgroundPath))
			{
				if (isPortrait && !levelBackgroundPath.Contains(BACKGROUND_PORTRAIT_SUFFIX))
				{
					levelBackgroundPath += BACKGROUND_PORTRAIT_SUFFIX;
				}

				// Instantiate the background that the level needs
				BackgroundInstance = GameObject.Instantiate(Resources.Load(levelBackgroundPath, typeof(Transform)) as Transform) as Transform;
			}
			else
			{
				MLPAdventureZoneData zoneData =
					MLPLevelManager.Instance.GetZoneInfo(levelData.Adventure, levelData.Zone);

				if (zoneData != null)
				{
					string zoneBackgroundPath = zoneData.GetBackgroundPath();

					if (!String.IsNullOrEmpty(zoneBackgroundPath))
					{
						if (isPortrait && !zoneBackgroundPath.Contains(BACKGROUND_PORTRAIT_SUFFIX))
						{
							zoneBackgroundPath += BACKGROUND_PORTRAIT_SUFFIX;
						}
						
						// Instantiate the background that the level needs
						BackgroundInstance = GameObject.Instantiate(Resources.Load(zoneBackgroundPath, typeof(Transform)) as Transform) as Transform;
					}
				}
			}

			// The instance should be a children
			if (BackgroundInstance != null)
			{
				// Parents the instance under Background and resets its local position and scale,
				// so it sits at the anchor's origin at unit scale.
				BackgroundInstance.parent = Background;
				BackgroundInstance.localPosition = Vector3.zero;
				BackgroundInstance.localScale = Vector3.one;
			}
		}
	}
	#endregion Background

	#region Show
	/// <summary>
	/// Shows the board texts popup, fetches it back from the popup manager and initialises its
	/// MLPUIBoardTexts component. A missing level or a boss level gives TWILIGHT_BOARD_TEXT; other
	/// levels give their rechargeable power-up id, or SPIKE_BOARD_TEXT when that id is empty.
	/// </summary>
	protected void ShowTexts(bool isSuperCombo)
	{
		ShowPopUp(MLPPopUpType.BoardTexts,
		          MLPPopUpType.BoardTextsLandscape,
		          false,
		          checkIfCanAppearOnSameScene: false);

		// Initialize the texts to appear
		MLPUIManager boardTextsPU = Singleton<MLPPopUpManager>.Instance.GetPreviousPopUp(MLPPopUpType.Test);
		
		if (level != null)
		{
			// Easy mode
			if (string.IsNullOrEmpty(level.Boss_ID))
			{
				if (string.IsNullOrEmpty(level.RechargeablePU_ID))
				{
					boardTextsPU.GetComponent<MLPUIBoardTexts>().InitWithData(isSuperCombo, SPIKE_BOARD_TEXT);
				}
				else
				{
					boardTextsPU.GetComponent<MLPUIBoardTexts>().InitWithData(isSuperCombo, level.RechargeablePU_ID);
				}
			}
			else // Boss mode
			{
				boardTextsPU.GetComponent<MLPUIBoardTexts>().InitWithData(isSuperCombo, TWILIGHT_BOARD_TEXT);
			}
		}
		else
		{
			boardTextsPU.GetComponent<MLPUIBoardTexts>().InitWithData(isSuperCombo, TWILIGHT_BOARD_TEXT);
		}
	}

	/// <summary>
	/// Same popup flow with an explicit text id, as used for the no-more-moves message when the
	/// board shuffles.
	/// </summary>
	protected void ShowTexts(string id)
	{
		ShowPopUp(MLPPopUpType.BoardTexts,
		          MLPPopUpType.BoardTextsLandscape,
		          false,
		          checkIfCanAppearOnSameScene: false);
		
		// Initialize the texts to appear
		MLPUIManager boardTextsPU = Singleton<MLPPopUpManager>.Instance.GetPreviousPopUp(MLPPopUpType.Test);
		
		boardTextsPU.GetComponent<MLPUIBoardTexts>().InitWithData(id);
	}
	#endregion Show

	#region Power ups, win conditions and lose conditions
	/// <summary>
	/// Works as a toggle. With nothing selected, the requested power-up is selected. With one
	/// selected, it is cancelled and cleared, and the requested one is selected only if it differs,
	/// so requesting the active power-up again just deselects it.
	/// </summary>
	public virtual void UsePowerUp(string powerUpId)
	{
		if (Match3BoardGameLogic.Instance.BoardData.PowerUpProvider != null) 
		{
			if (Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.currentPowerUp != null) 
			{
				string currentPUId = Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.currentPowerUp.id;
				
				Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.CancelCurrentPowerUp();
				// Need to clear it because "CancelCurrentPowerUp()" only just delete it if it is non-permanent
				Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.currentPowerUp = null;
				
				if (!currentPUId.Equals(powerUpId)) 
				{
					Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.SelectPowerUp(powerUpId);
				}
			} 
			else 
			{
				Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.SelectPowerUp(powerUpId);
			}
		}
	}

	public virtual void LoadWinConditions(int levelId)
	{
		if (WinConditionsController != null) 
		{
			WinConditionsController.Init();
		}
	}

	public virtual void LoadLoseConditions(int levelId)
	{
		if (LoseConditionsController != null)
		{
			LoseConditionsController.Init();
		}
	}
	#endregion Power ups, win conditions and lose conditions

	#region Score handler
	protected virtual void HandleOnScoreUpdated(float score)
	{
	}
	#endregion Score handler

	#region GameOver
	/// <summary>
	/// Marks the game finished and locks pause. In adventure or infinite mode it then shows that
	/// mode's game-over popup when the board still has matches, or a retry popup preconfigured with
	/// Fail when it has none; the two modes pass different retry flags. Other modes get no popup
	/// here.
	/// </summary>
	protected virtual void HandleOnGameOverLose()
	{
		IsGameFinished = true;

		// Disable the pause button
		if(PauseButton != null)
		{
			PauseButton.interactable = false;
		}
		
		// Check if the shuffles finished and there is matches without making a shuffle
		if(MLPGameConfig.Instance.IsAdventureMode())
		{
			if(Match3BoardGameLogic.Instance.MatchesFinder != null && Match3BoardGameLogic.Instance.MatchesFinder.MatchesFound())
			{
				ShowPopUp(MLPPopUpType.GameOver, MLPPopUpType.GameOverLandscape, false, checkIfCanAppearOnSameScene: false);
			}
			else
			{ 
				MLPUIRetryLevelPopUp.PreConfig("Fail", true, true);
				ShowPopUp(MLPPopUpType.RetryLevelPortrait, MLPPopUpType.RetryLevelLandscape, false, checkIfCanAppearOnSameScene: false);
			}
		}
		else if (MLPGameConfig.Instance.IsInfiniteMode())
		{
			if (Match3BoardGameLogic.Instance.MatchesFinder != null && Match3BoardGameLogic.Instance.MatchesFinder.MatchesFound())
			{
				ShowPopUp(MLPPopUpType.GameOverInfiniteMode, MLPPopUpType.GameOverInfiniteModeLandscape, false, checkIfCanAppearOnSameScene: false);
			}
			else
			{
				MLPUIRetryLevelPopUp.PreConfig("Fail", false, false);
				ShowPopUp(MLPPopUpType.RetryLevelPortrait, MLPPopUpType.RetryLevelLandscape, false, checkIfCanAppearOnSameScene: false);
			}
		}
	} // HandleOnGameOverLose()
	
	/// <summary>
	/// Chooses the confetti or the plain level-complete popup, then reports completion of the
	/// current level to analytics.
	/// </summary>
	protected virtual void HandleOnGameOverWin()
	{
		IsGameFinished = true;
				
		if (CanShowLevelCompleteConfetti())
		{
			ShowPopUp(MLPPopUpType.LevelCompleteConfetti,
			          MLPPopUpType.LevelCompleteConfettiLandscape,
			          true,
			          checkIfCanAppearOnSameScene: false);
		}
		else
		{
			ShowPopUp(MLPPopUpType.LevelCompletePortrait,
			          MLPPopUpType.LevelCompleteLandscape,
			          true,
			          checkIfCanAppearOnSameScene: false);
		}

		Singleton<MLPAnalyticsManager>.Instance.SetLevelCompleteStatus("Complete");
		Singleton<MLPAnalyticsManager>.Instance.TrackCompleteLevel(MLPLevelManager.Instance.CurrentLevel);
	} // HandleOnGameOverWin()
	#endregion GameOver

	#region PopUps
	/// <summary>
	/// Shows the quit popup in the variant for the current orientation; the back button reaches it
	/// through BackButtonAction.
	/// </summary>
	public void QuitLevel()
	{
		ShowPopUp(MLPPopUpType.QuitLevel,
		          MLPPopUpType.QuitLevelLandscape,
		          false,
		          checkIfCanAppearOnSameScene: false);
	}
	
	public void Pause()
	{
		// Ignored while the goals popup is open.
		if (!isPauseActive)
		{
			return;
		}

		ShowPopUp(MLPPopUpType.Pause,
		          MLPPopUpType.PauseLandscape,
		          true,
		          checkIfCanAppearOnSameScene: false);
	}
	#endregion PopUps

	/// <summary>
	/// Builds a comma-separated list of friends whose score on this level is below the player's;
	/// friends a (100) and b (300) against a score of 200 give "a". If any friend is beaten and the
	/// counter allows it, it stores the ids and level in PlayerPrefs, shows the beat-friend popup
	/// and increments the counter. Otherwise it shows a level-complete popup.
	/// </summary>
	protected void CheckBeatenFriend()
	{
		int curLevel = MLPLevelManager.Instance.CurrentLevel;
		List<MLPSocialPlayer> friends = Singleton<MLPSocialManager>.Instance.GetLevelFriends(MLPSocialNetwork.Facebook, curLevel);
		float myScore = Singleton<MLPScoreManager>.Instance.CurrentScore;
		
		string beatenFriendIds = string.Empty;
		int maxFriends =(friends != null)? friends.Count: 0;
		if (maxFriends > 0)
		{
			foreach (MLPSocialPlayer level in friends)
			{
				float curScore = level.GetLevelScore(curLevel);
				if (myScore > curScore)
				{
					if (beatenFriendIds.Length > 0)
					{
						beatenFriendIds += ",";
					}
					beatenFriendIds += level.Id;
				}
			}
		}
		
		// Compare if i achieve a better score
		if (beatenFriendIds.Length > 0 && MustShowFriendBeated())
		{
			PlayerPrefs.SetString("friend_beaten_ids_pref", beatenFriendIds);
			PlayerPrefs.SetInt("friend_beaten_level_pref", curLevel);
			
			ShowPopUp(MLPPopUpType.BeatFriend,
			          MLPPopUpType.BeatFriendLandscape,
			          false,
			          checkIfCanAppearOnSameScene: false);
			
			// Counter for show beat friend
			int count = PlayerPrefs.GetInt(PREF_BEATFRIEND_COUNTER, 0);
			++count;
			PlayerPrefs.SetInt(PREF_BEATFRIEND_COUNTER, count);
		}
		else
		{
			// Check if must show the "Next Level" button or not
			if(CanShowLevelCompleteConfetti())
			{
				ShowPopUp(MLPPopUpType.LevelCompleteConfetti,
				          MLPPopUpType.LevelCompleteConfettiLandscape,
				          false,
				          checkIfCanAppearOnSameScene: false);
			}
			else
			{
				ShowPopUp(MLPPopUpType.LevelCompletePortrait,
				          MLPPopUpType.LevelCompleteLandscape,
				          true,
				          checkIfCanAppearOnSameScene: false);
			}
		}
	} // CheckBeatenFriend()

	protected bool MustShowFriendBeated()
	{
		// A missing counter reads as 0, and counts 0 through 10 pass; with one increment per
		// showing, the popup appears at most 11 times.
		int counter = PlayerPrefs.GetInt(PREF_BEATFRIEND_COUNTER);
		
		return (counter <= 10);
	} // MustShowFriendBeated()

	protected void StartCheckFPS()
	{
		// Checks only when should_check_fps_pref is unset (-1) or 0 and the config enables
		// confetti; each run creates a new FPSChecker object and keeps it in fpsChecker.
		bool shouldCheckFPS = PlayerPrefs.GetInt("should_check_fps_pref", -1) <= 0;

		if (shouldCheckFPS && Singleton<MLPConfigManager>.Instance.AppConfig != null && Singleton<MLPConfigManager>.Instance.AppConfig.ShowLevelCompleteConfetti)
		{
			GameObject go = new GameObject();
			go.name = "FPSChecker";
			
			fpsChecker = go.AddComponent<FPSChecker>();

			fpsChecker.StartCheck(true, 15);
		}
	}

	protected void StopCheckFPS()
	{
		if (fpsChecker != null)
		{
			fpsChecker.StopCheck();
		}
	}

	/// <summary>
	/// Returns false when the config is missing or disables confetti. With a checker, it returns
	/// true unless the checker reports being under 30. Without a checker, it returns true only when
	/// user_has_slow_frame_rate_pref equals 1.
	/// </summary>
	protected bool CanShowLevelCompleteConfetti()
	{
		if (Singleton<MLPConfigManager>.Instance.AppConfig != null && Singleton<MLPConfigManager>.Instance.AppConfig.ShowLevelCompleteConfetti)
		{
			if (fpsChecker != null)
			{
				return (!fpsChecker.IsUnderUmbral(30f));
			}
			else if (PlayerPrefs.GetInt("user_has_slow_frame_rate_pref", -1) == 1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets the launched flag first so overlapping completion events cannot start a second run. It
	/// finds the HUD power-up whose id matches and plays the particle. When both that power-up and
	/// the pony pivot exist, it sends a trail from the pivot to the power-up's completion marker.
	/// It hides the particle after three seconds, and the flag stays set until progress falls below
	/// 1.
	/// </summary>
	protected IEnumerator LaunchShieldParticle (MLPRechargeablePowerUp rechargeablePU)
	{
		if (RechargeableParticle != null && !rechargeableParticleLaunched)
		{
			rechargeableParticleLaunched = true;

			RectTransform hudPU = null;
			foreach (MLPHudPowerUp pu in PowerUpController.PowerUps)
			{
				if (pu.powerUpId == rechargeablePU.PowerUpId)
				{
					hudPU = pu.RechargeableComplete.GetComponent<RectTransform>();
					break;
				}
			}
			
			RechargeableParticle.SetActive(true);
			
			RechargeableParticle.GetComponent<ParticleSystem>().Play(true);
			
			if (hudPU != null && HudPonyPivot != null)
			{
				MLPHudParticleTrail scoreParticleInstance = Instantiate(MLPGameManager.Instance.HudRechargeableParticleTrail);
				scoreParticleInstance.name = "GoalToGoal2";
				scoreParticleInstance.Init(HudPonyPivot, hudPU);
			}
			
			// Wait until the particle finish and then desactivate it
			yield return new WaitForSeconds(3);
			
			RechargeableParticle.SetActive(false);
		}
		
		yield return null;
	} // LaunchShieldParticle()
}

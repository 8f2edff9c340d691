/*
 * Shows the level-info popup before a level starts. A coroutine reads the current level id once
 * and then, a frame apart, fills in the title, booster section, stars, win conditions and friend
 * scores for that id. The play button closes the popup with an animation and then either starts
 * the level or, when no lives are left, opens the lives popup. Buying a booster pack goes through
 * the buy-item popup. Animation callbacks set the animator's "Idle" integer from the level's stars
 * and weight a tutorial layer for tutorial levels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MLPUILevelInfoPopUp : MLPUIManager
{
	protected const string LEVEL_NAME_FORMAT = "Level {0}";
	public Text TitleText;
	public MLPLevelStarsController StarsController;
	public MLPLevelInfoWinConditionsController WinConditionsController;
	public MLPLevelBoostersController BoostersController;
	public MLPUILevelScoresScrollController FriendScoresController;
	public MLPUILevelScoresElement FriendScoresElement;
	public MLPInviteButtonController InviteButtonController;
	public RectTransform BoosterDisabled;
	
	protected int currentStars;
    /// <summary>
    /// Stays -1 until InitCoroutine runs; StartLevel does nothing while it is negative.
    /// </summary>
    private int CurrentLevelId = -1;

	#region MLPUIPopUp implementation
	public override void Init ()
	{
		
		StartCoroutine(InitCoroutine());
	}
	
	protected IEnumerator InitCoroutine()
	{
        // Read before the first yield so every later step uses the same id, even if the current
        // level changes in the meantime.
        CurrentLevelId = MLPLevelManager.Instance.CurrentLevel;
		yield return new WaitForEndOfFrame();
		LoadTitle();
		yield return new WaitForEndOfFrame();
		ShowBoosters();
		yield return new WaitForEndOfFrame();
		if(StarsController != null)
		{
            StarsController.Init(CurrentLevelId);
		}
		yield return new WaitForEndOfFrame();
		if(WinConditionsController != null)
		{
            WinConditionsController.LevelId = CurrentLevelId;
			WinConditionsController.Init();
		}
		yield return new WaitForEndOfFrame();
		if(FriendScoresController != null)
		{
            FriendScoresController.Init(FriendScoresElement, CurrentLevelId);
		}
		yield return new WaitForEndOfFrame();
		// base.Init runs only after the content controllers are filled, and the invite button is
		// set up after it with this popup's animator.
		base.Init();
		yield return new WaitForEndOfFrame();
		if(InviteButtonController != null)
		{
			InviteButtonController.Init(this, animator);
		}
		yield return new WaitForEndOfFrame();
	}
	#endregion
	
	#region MonoBehaviour functions
	protected override void OnEnable()
	{
		base.OnEnable();
		MLPSocialManager.OnFriendsRetrieved += HandleOnFriendsRetrieved;
		Init();
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		MLPSocialManager.OnFriendsRetrieved -= HandleOnFriendsRetrieved;
	}
	#endregion
	
	#region MLPUIManager 
	public override void ClosePopUp ()
	{
        BoostersController.CheckTutorialLevel(false);
		base.ClosePopUp ();
	}

    public override void BackButtonAction(bool thereArePopUpsInQueue)
    {
        CloseButton();
    }

    protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.LevelInfoPortrait;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.LevelInfoLandscape;
	}
	#endregion
	
	#region ADDED METHODS
	protected void ShowBoosters()
	{
		MLPLevelData levelData = MLPLevelManager.Instance.GetLevelInfo(CurrentLevelId);
		if(levelData != null)
		{
			bool enableBooster = levelData.EnableBooster;
			if(BoosterDisabled != null)
			{
				// The disabled panel shows when the level has boosters turned off, and the booster
				// controller shows when they are on.
				BoosterDisabled.gameObject.SetActive(!enableBooster);
			}
			if(BoostersController != null)
			{
				BoostersController.gameObject.SetActive(enableBooster);
                BoostersController.Init(CurrentLevelId, this);
			}
        }
	}

    
	
	protected void LoadTitle()
	{
		string levelName = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_LEVEL_INFO_TITLE");
		if(TitleText != null)
		{
            int levelNumber = CurrentLevelId;
		    if(levelName != null)
		    {
			    // The localized title is used as a format string; if it is null, "Level {0}" is
			    // used instead, so level 12 reads "Level 12".
			    TitleText.text = string.Format(levelName, levelNumber);
		    }
		    else
		    {
			    TitleText.text = string.Format(LEVEL_NAME_FORMAT, levelNumber);
		    }
        }
	}
	
	public void CloseButton()
	{
		// Inside the level scene the popup is dismissed, the popup cache is cleared and the map is
		// loaded; elsewhere the popup only plays its close animation.
		if(Application.loadedLevel == Scenes.LEVEL)
        {
			Dismiss(true);
            Singleton<MLPPopUpManager>.Instance.ClearCache();
            Singleton<MLPPopUpManager>.Instance.UICacheContainer = null;
            Singleton<MLPLoadingManager>.Instance.SwitchScene(Scenes.MAP_SCENE, true);
        }
		else
		{
			ClosePopUp();
		}
	}
	
	public void PlayButtonButton()
	{
		// Raycasts are turned off first so the buttons cannot be pressed again while the close
		// animation plays; the callback then picks either the level start or the lives popup.
		EnableRayCast(false);
		ClosePopUp();
		if(Singleton<MLPLivesManager>.Instance.CanPlay())
		{
			this.AnimationFinishedCallback = (uimanager) => {
				StartLevel();
			};
		}
		else
		{
			this.AnimationFinishedCallback = (uimanager) => {
				base.gameObject.SetActive(false);
				ShowPopUp(MLPPopUpType.LivesPopUp, MLPPopUpType.LivesPopUpLandscape);
			};
		}
	}
	
	public void StartLevel()
	{
        if (CurrentLevelId >= 0)
		{
            MLPLevelManager.Instance.SetLevel(CurrentLevelId);
			Dismiss(true);
            Singleton<MLPPopUpManager>.Instance.ClearCache();
            Singleton<MLPPopUpManager>.Instance.UICacheContainer = null;
			bool enableBoosters = MLPLevelManager.Instance.GetLevelInfo(CurrentLevelId).ShowLevelInfoTutorial;
			// The level's tutorial flag is stored as the free-booster pref, 1 for true and 0 for
			// false.
			PlayerPrefs.SetInt("free_booster_pref", enableBoosters ? 1 : 0);
			Singleton<MLPLoadingManager>.Instance.SwitchScene(Scenes.LEVEL, true);
		}
	}
	
	protected void HandleOnFriendsRetrieved (MLPSocialNetwork network, List<MLPSocialPlayer> friends)
	{
		// The list is refilled only while its content has at most one child, so friends that
		// arrive after it is populated do not rebuild it.
		if(FriendScoresController != null && FriendScoresController.Content.childCount <= 1)
		{
			FriendScoresController.CleanScroll();
			FriendScoresController.LoadAsyncData(Singleton<MLPSocialManager>.Instance.GetPlayer(network), friends);
			FriendScoresController.FillScroll();
            FriendScoresController.ResetScrollPosition();
		}
	}
    public virtual void ShowBuyBoosterPopUp(string boosterPackId)
    {
        if (boosterPackId != null)
        {
            ClosePopUp();
            this.AnimationFinishedCallback = (uimanager) =>
            {
                base.gameObject.SetActive(false);
                // The item is placed in the static StoreElementToBuy just before the buy popup is
                // shown.
                MLPUIBuyItemPopUp.StoreElementToBuy = Singleton<MLPStoreManager>.Instance.GetItem(boosterPackId);
                MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyItem, MLPPopUpType.BuyItemLandscape, false);
            };
        }
    }
	
	public override void OnAnimationFinishedCallback (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Any state other than in or ready clears the tutorial layer weight and falls through to
		// the base handling.
		if(!stateInfo.IsName(STATE_IN) 
			&& !stateInfo.IsName(STATE_READY))
		{
            int tutorialLayerIndex = animator.GetLayerIndex("Tutorial Layer");
            animator.SetLayerWeight(tutorialLayerIndex, 0f);
			base.OnAnimationFinishedCallback (animator, stateInfo, layerIndex);
		}

        MLPLevelData level = MLPLevelManager.Instance.GetLevelInfo(CurrentLevelId);
		if(level != null)
		{
			// Tutorial levels show the tutorial layer at half weight and pass the raw star count;
			// other levels map 0 stars to 4, so a level with 0 stars sets "Idle" to 4.
			if(level.ShowLevelInfoTutorial)
			{
				if(stateInfo.IsName(STATE_IN)
				   || stateInfo.IsName(STATE_READY))
				{
                    int tutorialLayerIndex = animator.GetLayerIndex("Tutorial Layer");
                    animator.SetLayerWeight(tutorialLayerIndex, 0.5f);
                    currentStars = this.StarsController.levelStars;
					animator.SetInteger("Idle", currentStars);
				}
			}
			else
			{
				if(stateInfo.IsName(STATE_IN)
				   || stateInfo.IsName(STATE_READY))
				{
                    currentStars = this.StarsController.levelStars;
					if(currentStars == 0)
					{
						currentStars = 4;
					}
					animator.SetInteger("Idle", currentStars);
				}
			}
		}        
		else
		{
			if(stateInfo.IsName(STATE_IN)
			   || stateInfo.IsName(STATE_READY))
			{
                currentStars = this.StarsController.levelStars;
				if(currentStars == 0)
				{
					currentStars = 4;
				}
				animator.SetInteger("Idle", currentStars);
			}
		}
	}
	
	protected void ResetStars()
	{
		this.StarsController.ResetStars();
	}
	#endregion
}

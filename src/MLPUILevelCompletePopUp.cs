/*
 * Shows the level-complete popup. Enabling it pauses and disables the match-3 board. A coroutine
 * spread over several frames then records the finished level, picks which character to show, fills
 * in the score, stars, win conditions, friend scores and button label, and finally drives the
 * animator's "Idle" integer with the star count. The close, continue and share paths all end in
 * QuitLevel, which picks the next screen: the age gate after level 1, a daily challenge popup, or
 * the map scene. Level progress and the last played level are written to the player manager and
 * PlayerPrefs along the way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MLPUILevelCompletePopUp : MLPUIManager 
{
	public GameObject PinkiePie;
	public GameObject Fluttershy;
	public GameObject Rarity;
	public GameObject Twilight;
	public GameObject RainbowDash;
	public GameObject Applejack;
    public GameObject Spike;
	public GameObject Discord;
	public Text Title;
	public Text ScoreText;
	public Image Star1;
	public Image Star2;
	public Image Star3;
	public Sprite StarOn;
	/// <summary>
	/// Star count from CalculateStars; OnAnimationUpdatedCallback reapplies it to "Idle" in the in
	/// and ready states.
	/// </summary>
	protected int stars;
	public MLPHudWinConditionsController WinConditions;
	public MLPUILevelScoresScrollController friendController;
	public MLPUILevelScoresElement LevelScoreElementPrefab;
	public Text ButtonText;
	public MLPInviteButtonController InviteButtonController;
    public AudioClip Star1Sound;
    public AudioClip Star2Sound;
    public AudioClip Star3Sound;
	
	protected MLPLevelData level;
	
	private bool newLevelPassed;
	
	#region MLPUIManager implementation
	public override void Init ()
	{
		StartCoroutine(InitCoroutine());
	}

	protected IEnumerator InitCoroutine()
	{
		// Each step waits for the end of a frame so the setup is spread over several frames;
		// base.Init runs first, and the callback set right after it re-enables the animator when
		// an animation finishes.
		yield return new WaitForEndOfFrame();
		base.Init();
		this.AnimationFinishedCallback = (uimanager) =>
		{
			if(animator != null)
			{
				animator.enabled = true;
			}
		};
		yield return new WaitForEndOfFrame();
		// SetPony, the friend scores and CloseButton all read level, so it is loaded before them,
		// and each of them handles a null level.
		level = MLPLevelManager.Instance.GetLevelInfo(MLPLevelManager.Instance.CurrentLevel);
		yield return new WaitForEndOfFrame();
		AddCompletedLevel();
		yield return new WaitForEndOfFrame();
        SetPony();
		yield return new WaitForEndOfFrame();
		if(ScoreText != null)
        {
			ScoreText.text = Singleton<MLPScoreManager>.Instance.CurrentScore.ToString();
        }
		yield return new WaitForEndOfFrame();
		if(WinConditions != null)
		{
			WinConditions.Init();
		}
		yield return new WaitForEndOfFrame();
		// Must run before the animator step below, which writes stars to "Idle".
		CalculateStars();
		yield return new WaitForEndOfFrame();
		if(friendController != null && level != null)
		{
			friendController.Init(LevelScoreElementPrefab, level.Id);
		}
		yield return new WaitForEndOfFrame();
		animator = this.gameObject.GetComponent<Animator>();
		yield return new WaitForEndOfFrame();
		if(ButtonText != null)
		{
			// The label names the share action only when a Facebook session exists in adventure
			// mode, which matches the branch ContinueButton takes.
			if(Singleton<MLPSocialManager>.Instance.IsLoggedIn(MLPSocialNetwork.Facebook) && MLPGameConfig.Instance.IsAdventureMode())
			{
				ButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_BEAT_FRIEND_SHAREBTN");
			}
			else
			{
				ButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_LEVEL_COMPLETE_CONTINUEBTN");
			}
		}
		yield return new WaitForEndOfFrame();
		if(InviteButtonController != null)
		{
			InviteButtonController.Init(this, animator);
		}
		yield return new WaitForEndOfFrame();
		if(animator != null)
		{
			animator.enabled = true;
			animator.SetInteger("Idle", stars);
		}
		
		yield return new WaitForEndOfFrame();
	}
	#endregion
	
	#region MonoBehaviour functions
	protected override void OnEnable()
	{
		base.OnEnable();
		// OnShare is a static event; removing the handler in OnDisable keeps a disabled popup from
		// continuing after a later share.
		MLPSocialManager.OnShare += HandleOnShare;
		//Match 3 pause
		Match3BoardGameLogic instanceMatch3BoardGameLogic = Match3BoardGameLogic.Instance;
		if (instanceMatch3BoardGameLogic != null) {
			// The board is paused and its input turned off before Init so play does not go on
			// behind the popup.
			instanceMatch3BoardGameLogic.Pause (true);
			instanceMatch3BoardGameLogic.SetBoardEnabledState (false);
		} else
			Debug.LogWarning ("instanceMatch3BoardGameLogic is null");
		Init ();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		MLPSocialManager.OnShare -= HandleOnShare;
	}
	#endregion
	
	#region MLPUIPopUp implementation
	public override void ClosePopUp ()
	{
		base.ClosePopUp ();
		// Replaces the callback set in InitCoroutine, so the finished close animation leaves the
		// level instead of re-enabling the animator.
		this.AnimationFinishedCallback = (uimanager) => {
            QuitLevel();
		};
	}

    public override void BackButtonAction(bool thereArePopUpsInQueue)
    {
        CloseButton();
    }

    protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.LevelCompletePortrait;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.LevelCompleteLandscape;
	}
	#endregion

	#region ADDED METHODS
	public void CloseButton()
	{
        // With no level the index is 0. The completed-level key is removed unless this level is
        // the last of its adventure, e.g. finishing level 5 when the adventure ends at 5 keeps it.
        int levelIndex = level != null ? MLPLevelManager.Instance.GetLastLevelIndexForAdventure(level.Adventure) : 0;

        if (level != null && level.Id != levelIndex)
        {
            PlayerPrefs.DeleteKey("completed_level_pref");
        }
        SetLastPlayedLevel();
        if(MLPGameConfig.Instance.IsAdventureMode())
        {
            //Saving level state when I close from close button.
            PlayerPrefs.SetInt("completed_level_quit_from_close_pref", 0);
            PlayerPrefs.SetInt("was_winner_level", 1);
        }
        QuitLevel();
	}
	
	public void ContinueButton()
	{
		bool isFacebookLogged = Singleton<MLPSocialManager>.Instance.IsLoggedIn(MLPSocialNetwork.Facebook) && MLPGameConfig.Instance.IsAdventureMode();
        if (isFacebookLogged && level != null)
		{
            // The level continues when the share completes, through HandleOnShare on the OnShare
            // event, not here.
            Singleton<MLPSocialManager>.Instance.ShareLevelCompleted(MLPSocialNetwork.Facebook, level.Id, Singleton<MLPScoreManager>.Instance.CurrentStars);
        }
		else
		{
			Continue();
		}
	}
	
	public void Continue()
	{
        // Modes other than adventure and infinite do nothing here.
        if (MLPGameConfig.Instance.IsAdventureMode())
		{
            //Saving level state when I pass level.
            PlayerPrefs.SetInt("completed_level_quit_from_close_pref", 0); 
            SetLastPlayedLevel();
			QuitLevel();
		}
		else if(MLPGameConfig.Instance.IsInfiniteMode())
		{
			Singleton<MLPLoadingManager>.Instance.ReloadScene();
		}
	}

	public void QuitLevel()
	{
		// The age gate comes first after level 1 if it has not been shown, and
		// PreconfigPopUp(false) makes that popup load the map itself on close; otherwise a daily
		// challenge popup opens, and otherwise the map.
		if(level != null && level.Id == 1 && !Singleton<MLPAgeGateManager>.Instance.IsShowed)
		{
            MLPUILegalAdvicePopUp.PreconfigPopUp(false);
            ShowPopUp(MLPPopUpType.LegalAdvice, MLPPopUpType.LegalAdviceLandscape, true, false);
		}

        else if (ShowDailyChallenge())
        {
            ShowPopUp(MLPPopUpType.DailyChallenge, MLPPopUpType.DailyChallengeLandscape, true, false);
		}
		else
		{
			Singleton<MLPLoadingManager>.Instance.SwitchScene(Scenes.MAP_SCENE, false);
		}

	}

    private bool ShowDailyChallenge()
    {
        // True only when not in infinite mode, new stars exist and the AB test value equals the
        // enabled value; if any one of these fails, the result is false.
        bool result = true;
        bool hasUserDailyChallenge = Singleton<MLPABTestManager>.Instance.GetValueForABTest(MLPABTest.USER_DAILY_CHALLENGE) == Singleton<MLPABTestManager>.Instance.USER_DAILY_CHALLENGE_TRUE_VALUE;
        if (MLPGameConfig.Instance.IsInfiniteMode() || !Singleton<MLPDailyChallengeManager>.Instance.CheckNewStars() || !hasUserDailyChallenge)
        {
            result = false;
        }
        return result;
    }
    protected void SetPony()
    {
        if (level != null)
        {
            string rechargeablePU = level.RechargeablePU_ID;
            string boss = level.Boss_ID;

            // A boss id wins over any rechargeable id. An unknown non-empty id activates no
            // character, an empty or null id activates Spike, and a null level activates
            // PinkiePie.
            if (!string.IsNullOrEmpty(boss))
            {
                Discord.SetActive(true);
            }
            else if (rechargeablePU != null && !rechargeablePU.Equals(string.Empty))
            {
                if (rechargeablePU.Equals("rechargeable_single"))
                {
                    Applejack.SetActive(true);
                }
                else if (rechargeablePU.Equals("rechargeable_square"))
                {
                    PinkiePie.SetActive(true);
                }
                else if (rechargeablePU.Equals("rechargeable_row"))
                {
                    Fluttershy.SetActive(true);
                }
                else if (rechargeablePU.Equals("rechargeable_column"))
                {
                    RainbowDash.SetActive(true);
                }
                else if (rechargeablePU.Equals("rechargeable_change_color"))
                {
                    Rarity.SetActive(true);
                }
                else if (rechargeablePU.Equals("rechargeable_destroy_color"))
                {
                    Twilight.SetActive(true);
                }
                else if (rechargeablePU.Equals("boss_discord"))
                {
                    Discord.SetActive(true);
                }
            }
            else
            {
                Spike.SetActive(true);
            }
        }
        else
        {
            PinkiePie.SetActive(true);
        }
    }
	
	protected void CalculateStars()
	{
		int earnedStars = Singleton<MLPScoreManager>.Instance.CurrentStars;
		// Stars fill from the first: 2 sets Star1 and Star2 to StarOn and leaves Star3 as it was,
		// while 0 or values above 3 change no sprite but are still stored in stars.
		if(earnedStars == 1)
		{
			Star1.sprite = StarOn;
		}
		else if(earnedStars == 2)
		{
			Star1.sprite = StarOn;
			Star2.sprite = StarOn;
		}
		else if(earnedStars == 3)
		{
			Star1.sprite = StarOn;
			Star2.sprite = StarOn;
			Star3.sprite = StarOn;
		}
		
		stars = earnedStars;
	}
	
	protected void AddCompletedLevel()
	{
		if(MLPGameConfig.Instance.IsAdventureMode())
		{
			// Only adventure mode records the level as completed and saves its score and stars.
			MLPMapUIManager.SetCompletedLevel(MLPLevelManager.Instance.CurrentLevel);
            Singleton<MLPPlayerManager>.Instance.SaveLevel(MLPLevelManager.Instance.CurrentLevel, Singleton<MLPScoreManager>.Instance.CurrentScore, Singleton<MLPScoreManager>.Instance.CurrentStars);
			//added new level to the catalog.
			MLPLevelManager.Instance.SetLevel(MLPLevelManager.Instance.CurrentLevel);

		}
	}

	protected void CheckPassedFriend()
	{
		int currentLevelId = MLPLevelManager.Instance.CurrentLevel;
		int nextLevel = Singleton<MLPPlayerManager>.Instance.GetNextLevelId();
		MLPSocialPlayer passFriend = null;
		// A passed friend is looked for only when the next level id directly follows this one; the
		// first friend in the returned list is taken and its id is stored.
		if(nextLevel == currentLevelId + 1)
		{
            List<MLPSocialPlayer> list = Singleton<MLPSocialManager>.Instance.GetLevelFriends(MLPSocialNetwork.Facebook, currentLevelId);
			if(list != null && list.Count > 0)
			{
				passFriend = list[0];
                PlayerPrefs.SetString("friend_passed_id_pref", passFriend.Id);
			}
		}
		
		if(passFriend != null && MustShowPassFriendPassed())
		{
			// MustShowPassFriendPassed reads the counter before this increment, so from a start of
			// 0 the popup can show eleven times: a stored 10 still passes and a stored 11 does
			// not.
			int timesSeen = PlayerPrefs.GetInt(PREF_PASSFRIEND_COUNTER, 0) + 1;
			PlayerPrefs.SetInt(PREF_PASSFRIEND_COUNTER, timesSeen);
            ShowPopUp(MLPPopUpType.PassFriend, MLPPopUpType.PassFriendLandscape, true, false);
		}
	}
	
	protected void HandleOnShare(MLPSocialNetwork network, string message)
	{
		Continue();
	}
	
	protected bool MustShowPassFriendPassed()
	{
		int currentTimes = PlayerPrefs.GetInt(PREF_PASSFRIEND_COUNTER);
		return (currentTimes <= 10);
	}

	protected void SetLastPlayedLevel()
	{
        if (MLPGameConfig.Instance.IsAdventureMode())
		{
            if (level != null)
            {
                Singleton<MLPPlayerManager>.Instance.SetLastPlayedLevelId(level.Id);
            }
            else
            {
                // Without level data, the last completed level id is saved as the last played one.
                Singleton<MLPPlayerManager>.Instance.SetLastPlayedLevelId(Singleton<MLPPlayerManager>.Instance.GetLastCompletedLevelId());
            }
		}
	}
	
	public override void OnAnimationUpdatedCallback (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Keeps "Idle" at the star count while the in or ready state plays.
		if(stateInfo.IsName(STATE_IN)
			|| stateInfo.IsName(STATE_READY))
		{
			animator.SetInteger("Idle", stars);
		}
	}
	
	#endregion
}

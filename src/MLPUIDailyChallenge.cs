/*
 * Shows the daily-challenge table. Init picks an entry animation, reads the challenge manager's
 * state to decide whether a reward is waiting, sets the claim button label and fills the table
 * through ClearTable. When a reward is waiting and stars were transferred, Claim marks the
 * challenge Earned, plays the day's reward animation through GetRewardFromDailyChallenge and
 * relabels the button; otherwise it closes the pop-up. Closing plays an out animation and, once it
 * ends, dismisses the pop-up and switches to the map menu scene. isActivated, shared by these
 * methods, records whether the manager was not Idle at Init and is cleared after claiming.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MLPUIDailyChallenge : MLPUIManager
{
	/// <summary>
	/// The maximum number of coins/days of the game.
	/// </summary>
	public const 	int 	MAX_COINS_DAY = 5;
	
	/// <summary>
	/// The manager's associated key.
	/// </summary>
	private	const 	string 	KEY 		= "DCM";
	
	/// <summary>
	/// The time in milliseconds for the challenge deactivation.
	/// </summary>
	private	const 	long	TIME_IN_MILLISECONDS_24 = 86400000;
	private	const 	long	TIME_IN_MILLISECONDS_48 = 172800000;

	public	const	string	COLLECT_KEY	= "UI_DAILY_REWARD_SPINNER_COLLECT";
	public	const	string	CONTINUE_KEY	= "UI_FACEBOOK_FAIL_CONTINUEBTN";
	
	public	const	string	COME_TOMORROW_KEY = "UI_DAILY_CHALLENGE_TOMORROW";
	public	const	string	GET_BEFORE_MIDNIGHT_KEY = "UI_DAILY_CHALLENGE_MIDNIGHT";
	
	public	const	string	TRIGGER_ANIM_INFO_IN = "InfoIn";
	public	const	string	TRIGGER_ANIM_INFO_OUT = "InfoOut";	
	public	const	string	TRIGGER_ANIM_INFO_READY = "InfoReady";
	
	public	MLPDailyChallengeElementController[]	Elements;

	public	MLPDailyChallengeInfoController	InfoController;

	public	AudioClip						rewardSound;

	public	Image							rewardInTheChest;

	/// <summary>
	/// The current day of the challenge.
	/// </summary>
	private	int		actualDay;

	/// <summary>
	/// The time alarm.
	/// </summary>
	private	MLPTimerAlarm		time	= new MLPTimerAlarm(KEY);

	
	public Button				exit;
	public Text		 			claimText;

	private	bool				isActivated;

	protected	int				starsInManager;

	public override void Init ()
	{
		base.Init ();

		// When the stored flag is 1, the entry animation is skipped and a ready trigger is set
		// instead.
		bool showedFromGoTOMenu = PlayerPrefs.GetInt(PREF_SHOWED_FROM_ORITENTATION_CHANGED, 0) == 1;

		if (animator != null) {
			animator.enabled = true;
			
			if(!showedFromGoTOMenu)
			{
				animator.SetTrigger (TRIGGER_ANIM_IN);
			}
			else if(isActivated)
			{
				animator.SetTrigger(TRIGGER_ANIM_READY);
			}
			else
			{
				animator.SetTrigger(TRIGGER_ANIM_INFO_READY);
			}
		}

		AnimationFinishedCallback = (uimanager)=>
		{
			// After the entry animation, the info panel slides in only when no reward is waiting
			// and the current scene is not gameplay.
			if(!isActivated 
				&& MLPLoadingManager.Instance.GetCurrentScene() != MLPSceneEnum.GamePlay
				&& animator != null)
			{
				animator.SetTrigger(TRIGGER_ANIM_INFO_IN);
			}
		};

		string claimTableLable = null;
		if(MLPDailyChallengeManager.Instance.state != MLPDailyChallengeManager.ChallengeStatus.Idle)
		{
			isActivated = true;

		}
		else
		{
			isActivated = false;
		}

		// The label reads collect when stars have been transferred and continue otherwise; an
		// empty lookup leaves the current text.
		if(MLPDailyChallengeManager.Instance.starsTransfered)
		{
			claimTableLable = LanguageManager.Instance.GetTextValue(COLLECT_KEY);
		}
		else
		{
			claimTableLable = LanguageManager.Instance.GetTextValue(CONTINUE_KEY);
		}
		
		if(!string.IsNullOrEmpty(claimTableLable) && claimText != null)
		{
			claimText.text = claimTableLable;
		}
		
		ClearTable ();
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		Init ();
	}

	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.DailyChallenge;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.DailyChallengeLandscape;
	}
	
	public 	void GetRewardFromDailyChallenge ()
	{
		if(animator != null)
		{
			// The cached day drives both the element states and the animator's Day parameter; Day
			// is set back to -1 once the animation finishes.
			actualDay = MLPDailyChallengeManager.Instance.GetCachedDay();

			// Se actualiza la interfaz
			if(Elements != null && Elements.Length > 0)
			{
				foreach (MLPDailyChallengeElementController element in Elements)
				{
					element.ChangeState (actualDay, true);
				}
			}

			animator.enabled = true;
			animator.SetInteger ("Day", actualDay);

			AnimationFinishedCallback = (uimanager) => 
			{
				animator.SetInteger ("Day", -1);
			};

			UpdatePrizeGraphic(actualDay);
		}
		else
		{
			// Without an animator no reward is shown and the pop-up is dismissed directly.
			Dismiss();
		}
	}

	public void Claim()
	{
		if(isActivated  && MLPDailyChallengeManager.Instance.starsTransfered)
		{
			// Clearing starsTransfered and setting Earned first means a second tap falls to the
			// else branch and closes the pop-up.
			MLPDailyChallengeManager.Instance.starsTransfered = false;

			MLPDailyChallengeManager.Instance.state = MLPDailyChallengeManager.ChallengeStatus.Earned;
			
			isActivated = false;
				
			GetRewardFromDailyChallenge();
			
			if(claimText != null)
			{
				claimText.text = LanguageManager.Instance.GetTextValue(CONTINUE_KEY);
			}
			
			if(exit != null)
			{
				exit.interactable = true;
			}
		}
		else
		{
			ClosePopUp();
		}
	}
	
	public void ClearTable ()
	{
		
		// Se da valor a la dia actual
		int actualDay  = -1;
		
		// Uses the cached day when a reward is waiting and no new stars are pending, otherwise the
		// manager's current day.
		if(isActivated && MLPDailyChallengeManager.Instance.newStars == 0)
		{
			actualDay = MLPDailyChallengeManager.Instance.GetCachedDay ();
		}
		else
		{
			actualDay = MLPDailyChallengeManager.Instance.GetActualDay ();
		}

		// Se inicializa la tabla
		if(Elements != null && Elements.Length > 0)
		{
			foreach (MLPDailyChallengeElementController element in Elements)
			{
				element.Init (actualDay);
			}
		}
		
		long timeElapsed = time.CheckTime();
		
		int	starts	= MLPDailyChallengeManager.Instance.stars.GetValue (false);
		// Any elapsed time above 86400000 ms, which is 24 hours, passes false to InfoController;
		// 24 hours or less passes true.
		if(timeElapsed > TIME_IN_MILLISECONDS_48 || timeElapsed > TIME_IN_MILLISECONDS_24)
		{
			if(InfoController != null)
			{
				InfoController.Init(starts,false);
			}
		}
		else
		{
			if(InfoController != null)
			{
				InfoController.Init(starts,true);
			}
		}
	}
	
	public void EnableRewardSoundAnimation()
	{
		if(rewardSound != null)
		{
			SoundManager.Instance.Play(rewardSound);
		}
	}

	public override void ClosePopUp ()
	{
		base.ClosePopUp ();

		if(animator != null) 
		{
			animator.enabled = true;

			if(isActivated)
			{
				if(MLPDailyChallengeManager.Instance.starsTransfered)
				{
					animator.SetTrigger (TRIGGER_ANIM_OUT);
				}
				else
				{
					animator.SetTrigger (TRIGGER_ANIM_OUT);
				}
			}
			else{
				animator.SetTrigger (TRIGGER_ANIM_INFO_OUT);
			}
		}

		// The close always ends with a switch to the map menu scene, whichever animation was
		// triggered.
		AnimationFinishedCallback = (uimanager) => 
		{
			Dismiss (true);
			
			MLPLoadingManager.Instance.SwitchScene((int)MLPSceneEnum.MapMenu);
		};
	}
	
	public 	void UpdatePrizeGraphic (int actualDay)
	{
		// Only from day 5, the same value as MAX_COINS_DAY, on is the chest image replaced by the
		// last store item's sprite.
		if(actualDay >= 5)
		{
			Sprite itemSprite = MLPDailyChallengeManager.Instance.LastStoreItemData.ItemImage;
			
			if (itemSprite != null)
			{
				rewardInTheChest.sprite = MLPDailyChallengeManager.Instance.LastStoreItemData.ItemImage;
			}
			else
			{
				Debug.Log("UpdatePrizeGraphic ERROR");	
			}
		}
	}

}

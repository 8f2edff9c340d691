/*
 * Drives one power-up button in the match-3 HUD. It reads the board's
 * PowerUpProvider.PowerUpsCount to show the count, icon and lock state. On tap it either selects
 * the power-up on the provider or opens the buy pop-up when none are left. Handlers bound in
 * OnEnable and unbound in OnDisable keep it in step with game start, pop-ups, power-up use, store
 * purchases and tutorial steps. For rechargeable power-ups a fill container rises with charge
 * progress, and at full charge the power-up becomes free. ShowPowerUp does nothing until isInit is
 * set, either by Init while the game is Started or by dismissing the goals pop-up.
 */
#region Usings

using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;


#endregion

/// <summary>
/// HUD Power Ups
/// </summary>
public class MLPHudPowerUp : MonoBehaviour 
{
	#region Constants and Static Variables

	public const string PROGRESS_PERC = "Progress Perc";

	#endregion

	#region Public Members

	/// <summary>
	/// When false, a positive counter alone cannot select the power-up, the counter text stays
	/// empty and the buy pop-up is never offered; only a full recharge (isFreePowerUp) lets a tap
	/// select it.
	/// </summary>
	public bool IsConsumible = true;

	public Image PUImageToShow;
	public Text PUName;
	public Text PUDescription;
	public GameObject DescriptionContainer;

	public Camera gameCamera;
	public Image powerUpIcon;
	public Sprite enabledImage;
	public Sprite disabledImage;
	public Image lockImage;

	public GameObject DefaultCounter;
	public Text counterTxt;
	public Text LevelToUnlockText;

	public GameObject RechargeableInProgress;
	public GameObject RechargeableComplete;
	public Text rechargeableCounterTxt;
	public RectTransform FXContainer;

	/// <summary>
	/// Key into PowerUpsCount and the id compared against every power-up event; when the board has
	/// no entry for it the button is disabled and the locked icon shown.
	/// </summary>
	public string powerUpId;
	/// <summary>
	/// Store item opened by the buy pop-up, and the key looked up in
	/// MLPConstants.PUStoreUnlockLevels for the unlock level.
	/// </summary>
	public string StorePowerUpId;

	#endregion

	#region Protected Members

	/// <summary>
	/// Cached copy of the provider's count for powerUpId, refreshed only by UpdateCounter, which is
	/// why every change to the count is followed by an UpdateCounter call before ShowPowerUp reads
	/// it.
	/// </summary>
	protected int counter;
	protected Button button;
	/// <summary>
	/// True while the rechargeable charge is full; UpdateWater sets and clears it, and starting to
	/// use this power-up clears it.
	/// </summary>
	protected bool isFreePowerUp;

	#endregion

	#region Public Variables

	public bool IsRechargeable;

	#endregion

	#region Private Variables

	/// <summary>
	/// Current and target top anchor (0 to 1) of FXContainer, shared by UpdateWater and the
	/// FillWater animation.
	/// </summary>
	private float actualAnchor;
	private float nextAnchor;
	private float perc;

	#endregion

	#region Tutorial Variables

	public Image HandTutorial;

	#endregion

	#region Extra Variables

	public GameObject SelectedFX;
	public AudioClip RechargeableAvailableSound;

	#endregion

	#region Protected Variables

	protected bool isInit;
	/// <summary>
	/// Set while any power-up is in use, cleared on cancel or after the finished power-up's
	/// delayAfterDestroyEffect, and blocks taps in between.
	/// </summary>
	private bool isUsingPowerUp = false;

	#endregion
	
	#region Inherited Methods

	/// <summary>
	/// Outside the Started state the button is made non-interactable and isInit stays false;
	/// UpdateCounter may re-enable the component, but interactable stays false until a pop-up is
	/// dismissed.
	/// </summary>
	public void Init()
	{
		// The Button is fetched here, so UpdateCounter and HandleOnGameOver rely on Init having
		// run at least once.
		button = GetComponent<Button>();

		if (MLPGameManager.Instance.State != GameState.Started)
		{
			button.enabled = false;
			button.interactable = false;
		}

		SetRechargeable();

		UpdateCounter();
		UpdateImage();

		if (MLPGameManager.Instance.State == GameState.Started)
		{
			isInit = true;
		}
	}

	void Start()
	{

	}

	/// <summary>
	/// All of these are static events on other classes, and each subscription is mirrored in
	/// UnbindEvents so a disabled component stops receiving them.
	/// </summary>
	void BindEvents()
	{
		Match3BoardGameLogic.OnGameOver		   += HandleOnGameOver;

		Match3BoardGameLogic.OnStartGame   += HandleOnStartGame;
		Match3BoardGameLogic.OnRestartGame += HandleOnStartGame;

		MLPPopUpManager.OnPopUpDismissed   += HandleOnPopUpDismissed;
		
		BasicPowerUp.OnUsingAnyPowerUp       += HandleOnUsingAnyPowerUp;
		BasicPowerUp.OnCancelUsingAnyPowerUp += HandleOnCancelUsingAnyPowerUp;

		BasicPowerUp.OnFinishUsingPowerUp  += HandleOnFinishPowerUp;
		
		MLPRechargeablePowerUp.OnConditionUpdated += HandleOnConditionUpdated;
		MLPRechargeablePowerUp.OnConditionCompleted += HandleOnConditionCompleted;
		
		MLPStoreManager.OnStoreItemBuySuccess += HandleOnStoreItemBuySuccess;

		MLPTutorialEvent.OnTutorialEventStarted += HandleOnTutorialEventStarted;
		MLPTutorialEvent.OnTutorialEventEnded += HandleOnTutorialEventEnded;
	}

	void HandleOnGameOver ()
	{
		button.enabled = false;
	}

	void UnbindEvents()
	{
		Match3BoardGameLogic.OnGameOver		   -= HandleOnGameOver;

		Match3BoardGameLogic.OnStartGame   -= HandleOnStartGame;
		Match3BoardGameLogic.OnRestartGame -= HandleOnStartGame;

		MLPPopUpManager.OnPopUpDismissed   -= HandleOnPopUpDismissed;
		
		BasicPowerUp.OnUsingAnyPowerUp       -= HandleOnUsingAnyPowerUp;
		BasicPowerUp.OnCancelUsingAnyPowerUp -= HandleOnCancelUsingAnyPowerUp;

		BasicPowerUp.OnFinishUsingPowerUp  -= HandleOnFinishPowerUp;
		
		MLPRechargeablePowerUp.OnConditionUpdated -= HandleOnConditionUpdated;
		MLPRechargeablePowerUp.OnConditionCompleted -= HandleOnConditionCompleted;
		
		MLPStoreManager.OnStoreItemBuySuccess -= HandleOnStoreItemBuySuccess;
	
		MLPTutorialEvent.OnTutorialEventStarted -= HandleOnTutorialEventStarted;
		MLPTutorialEvent.OnTutorialEventEnded -= HandleOnTutorialEventEnded;
	}

	void OnEnable()
	{
		BindEvents();
	}

	void OnDisable()
	{
		UnbindEvents();
	}

	void Awake()
	{
	}

	void OnDestroy()
	{
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Unsubscribes itself before Init so later starts or restarts do not re-run Init; re-enabling
	/// the object binds it again through OnEnable.
	/// </summary>
	void HandleOnStartGame ()
	{
		Match3BoardGameLogic.OnStartGame   -= HandleOnStartGame;
		Match3BoardGameLogic.OnRestartGame -= HandleOnStartGame;

		Init();
	}

	/// <summary>
	/// Handlers the on pop up dismissed.
	/// </summary>
	/// <param name="popUp">Pop up.</param>
	void HandleOnPopUpDismissed(MLPUIManager popUp)
	{
		// Dismissing the goals pop-up in either orientation arms the button, forcing isInit true
		// whatever the game state.
		if (popUp.PopUpType == MLPPopUpType.Goals || popUp.PopUpType == MLPPopUpType.GoalsLandscape)
		{
			isInit = true;
			Init();
		}

		// Any dismissed pop-up re-enables the button; the null check covers a dismissal before
		// Init has fetched it.
		if (button != null)
		{
			button.enabled = true;
			button.interactable = true;
		}
	}

	/// <summary>
	/// The hand hint appears only when the tutorial step names this power-up, and
	/// HandleOnTutorialEventEnded hides it on the same match; ShowPowerUp is blocked while the step
	/// runs.
	/// </summary>
	void HandleOnTutorialEventStarted (MLPTutorialEvent tutorialEvent)
	{
		if (tutorialEvent.Data != null && !string.IsNullOrEmpty(tutorialEvent.Data.powerUpID) && 
		    tutorialEvent.Data.powerUpID == powerUpId &&  HandTutorial != null)
		{
			HandTutorial.gameObject.SetActive(true);
		}
	}

	void HandleOnTutorialEventEnded (MLPTutorialEvent tutorialEvent, bool arg2)
	{
		if (tutorialEvent.Data != null && !string.IsNullOrEmpty(tutorialEvent.Data.powerUpID) && 
		    tutorialEvent.Data.powerUpID == powerUpId && HandTutorial != null)
		{
			HandTutorial.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fires for any power-up, so every HUD button hides its description; only the matching button
	/// clears isFreePowerUp, since its free charge is now being spent.
	/// </summary>
	void HandleOnUsingAnyPowerUp (BasicPowerUp powerUp)
	{
		isUsingPowerUp = true;

		HidePowerUp();

		if (powerUp.id.Equals(powerUpId))
		{
			isFreePowerUp = false;
			UpdateCounter();
		}
	}
	
	/// <summary>
	/// Undoes the extra count ShowPowerUp added for a free charge. Example: count 0 with full
	/// charge, the tap makes it 1, and a cancel while isFreePowerUp is still true returns it to 0.
	/// </summary>
	void HandleOnCancelUsingAnyPowerUp (BasicPowerUp powerUp)
	{
		HidePowerUp();

		if (isFreePowerUp && powerUp.id.Equals(powerUpId))
		{
			Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount[powerUpId]--;
			UpdateCounter();
		}

		isUsingPowerUp = false;
	}

	/// <summary>
	/// Refreshes the fill from the game manager's current rechargeable, reports analytics only from
	/// the matching button, and keeps taps blocked for delayAfterDestroyEffect seconds.
	/// </summary>
	void HandleOnFinishPowerUp (BasicPowerUp obj)
	{
		HidePowerUp();

		if (MLPGameManager.Instance.currentRechargeablePU != null)
		{
			UpdateWater(MLPGameManager.Instance.currentRechargeablePU, MLPGameManager.Instance.currentRechargeablePU.Progress());
		}

		if (obj.id == powerUpId)
		{
			Singleton<MLPAnalyticsManager>.Instance.TrackPowerUpUsed(obj.id, isFreePowerUp);
		}

		// Invoked by method name, so renaming RestoreUsingPowerUp silently stops the flag from
		// clearing.
		Invoke("RestoreUsingPowerUp", obj.delayAfterDestroyEffect);
	}

	/// <summary>
	/// A completed condition is treated as full progress.
	/// </summary>
	void HandleOnConditionCompleted (MLPRechargeablePowerUp rechargeablePowerUp)
	{
		UpdateWater(rechargeablePowerUp, 1f);		
	}

	void HandleOnConditionUpdated (MLPRechargeablePowerUp rechargeablePowerUp, float progressPerc)
	{
		UpdateWater(rechargeablePowerUp, progressPerc);
	}

	/// <summary>
	/// Ignores events for other power-ups. At 1 or more it marks the charge free and swaps the
	/// in-progress visual for the complete one, playing the sound only when the complete visual was
	/// hidden; below 1 it swaps back.
	/// </summary>
	void UpdateWater (MLPRechargeablePowerUp rechargeablePowerUp, float progressPerc)
	{
		if (rechargeablePowerUp != null  && rechargeablePowerUp.PowerUpId != null && rechargeablePowerUp.PowerUpId.Equals(powerUpId))
		{
			float actual = MLPGameManager.Instance.currentRechargeablePU.Progress();
		
			if (RechargeableInProgress != null && FXContainer != null && IsRechargeable)
			{
				actualAnchor = FXContainer.anchorMax.y;
				nextAnchor = progressPerc;

				// Example: fill at 0.8 after the charge was spent and new progress 0.1; the anchor
				// jumps to the manager's current progress instead of animating down.
				if (actualAnchor >= nextAnchor)
				{
					FXContainer.anchorMax = new Vector2(FXContainer.anchorMax.x, actual);
				}
				// FillWater raises the anchor 0.01 every 0.1 s until it reaches nextAnchor, so
				// 0.30 to 0.35 takes about five ticks; at least one tick always runs.
				InvokeRepeating("FillWater", 0.1f, 0.1f);
			}

			if (progressPerc >= 1f)
			{
				isFreePowerUp = true;
				
				if (RechargeableComplete != null)
				{			
					RechargeableInProgress.SetActive(false);
					
					if (!RechargeableComplete.activeInHierarchy && RechargeableAvailableSound != null)
					{
						Singleton<SoundManager>.Instance.Play(RechargeableAvailableSound);
					}
					
					RechargeableComplete.SetActive(true);
				}	
			}
			else
			{
				isFreePowerUp = false;
				
				if (RechargeableComplete != null)
				{
					RechargeableInProgress.SetActive(true);
					RechargeableComplete.SetActive(false);
				}
			}

		}
	}

	/// <summary>
	/// Copies the player's owned count into the board's count only when the board already tracks
	/// this power-up, so a purchase cannot unlock one the level lacks.
	/// </summary>
	void CheckPowerUpsInPlayer()
	{
		MLPItemData itemData = Singleton<MLPPlayerManager>.Instance.GetItem(powerUpId);
		int power = itemData.Count;
		
		if (Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount.ContainsKey(powerUpId))
		{
			Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount[powerUpId] = power;
		}
	}

	/// <summary>
	/// Refreshes on a direct purchase whose id equals powerUpId or on a pack listing that id; other
	/// purchases leave the counter unchanged.
	/// </summary>
	void HandleOnStoreItemBuySuccess (string storeItemId, bool isContinuable, MLPStoreManager.BuyType buyType)
	{
		MLPStoreItemData storeItemData = Singleton<MLPStoreManager>.Instance.GetItem(storeItemId);
	
		if (storeItemData != null)
		{
			if (powerUpId != null && storeItemId.Equals(powerUpId) && storeItemData.Type == MLPStoreItemType.PowerUp)
			{
				CheckPowerUpsInPlayer();
				UpdateCounter();
			}
			else if (storeItemData.IsPack())
			{
				foreach (string itemId in storeItemData.PackItems)
				{
					if (itemId == powerUpId)
					{
						CheckPowerUpsInPlayer();
						UpdateCounter();
					}
				}
			}
		}
	}

	/// <summary>
	/// Called by name through InvokeRepeating and CancelInvoke, so its name must match those
	/// strings.
	/// </summary>
	void FillWater()
	{
		float next = FXContainer.anchorMax.y + 0.01f;
		FXContainer.anchorMax = new Vector2(FXContainer.anchorMax.x, next);
		actualAnchor = FXContainer.anchorMax.y;
		if (actualAnchor >= nextAnchor)
		{
			CancelInvoke("FillWater");
		}

	}

	void RestoreUsingPowerUp()
	{
		isUsingPowerUp = false;
	}


	#endregion

	#region Public Methods

	/// <summary>
	/// Button click path, blocked while a power-up is in use, during a tutorial step, before isInit
	/// or outside Started.
	/// </summary>
	public void ShowPowerUp()
	{
		if (isUsingPowerUp || Singleton<MLPTutorialManager>.Instance.CurrentTutorialEvent != null || !isInit || MLPGameManager.Instance.State != GameState.Started)
		{
			return;
		}

		// With stock or a free charge, any selected power-up is cancelled first; tapping the
		// already-selected one only deselects it, while tapping another switches to this one.
		if ((counter > 0 && IsConsumible) || isFreePowerUp)
		{
			if (Match3BoardGameLogic.Instance.BoardData.PowerUpProvider != null)
			{
				bool isNewPowerUp = false;

				if (Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.currentPowerUp != null)
				{
					string currentPUID = Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.currentPowerUp.id;

					Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.CancelCurrentPowerUp();
					Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.currentPowerUp = null;

					if (!currentPUID.Equals(powerUpId))
					{
						isNewPowerUp = true;
					}
				}
				else
				{
					isNewPowerUp = true;
				}

				if (isNewPowerUp)
				{
					// A free charge has no stock behind it, so one is added before SelectPowerUp;
					// HandleOnCancelUsingAnyPowerUp takes it back if the selection is cancelled.
					if (isFreePowerUp)
					{
						Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount[powerUpId]++;
						UpdateCounter();
					}

					Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.SelectPowerUp(powerUpId);

					ShowPUDescription(powerUpId);
				}

				return;
			}
		}

		// Reached with zero stock on a consumable power-up; the pop-up shows the item for
		// StorePowerUpId.
		if (counter == 0 && IsConsumible && StorePowerUpId != null)
		{
			// Ensure it is a part of our power ups
			if (!Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount.ContainsKey(powerUpId))
			{
				return;
			}

			MLPUIBuyItemPopUp.StoreElementToBuy = Singleton<MLPStoreManager>.Instance.GetItem(StorePowerUpId);
			MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyItem, MLPPopUpType.BuyItemLandscape, false);
		}
	}

	/// <summary>
	/// Every button receives the selected id; non-matching buttons hide their description and
	/// effect, and the matching one fills name, colours and description from its own powerUpId. Any
	/// id outside the six handled here leaves the name and key null and both colours at their
	/// default.
	/// </summary>
	public void ShowPUDescription (string powerUpID)
	{
		if (powerUpID != powerUpId)
		{
			DescriptionContainer.SetActive(false);
			
			if (SelectedFX != null)
			{
				SelectedFX.SetActive(false);
			}
			
			return;
		}
		
		if (DescriptionContainer != null)
		{
			DescriptionContainer.SetActive(true);
			
			if (SelectedFX != null)
			{
				SelectedFX.SetActive(true);
			}
			
			if (PUImageToShow != null)
			{
				PUImageToShow.gameObject.SetActive(true);
			}
			
			if (PUName != null && PUDescription != null)
			{
				Color colorOne = new Color();
				Color colorTwo = new Color();
				
				string puName = null;
				string puDescription = null;
				
				if (powerUpId.Equals("powerup_single"))
				{
					puName = "Apple Buck";
					colorOne = Constants.COLORS[2];
					colorTwo = Constants.COLORS[3];
					puDescription = "HUD_PU_APPLEJACK_DESCRIPTION";
				}
				else if (powerUpId.Equals("powerup_column"))
				{
					puName = "Sonic Rainboom";
					colorOne = Constants.COLORS[4];
					colorTwo = Constants.COLORS[5];
					puDescription = "HUD_PU_RAINBOW_DASH_DESCRIPTION";
				}
				else if (powerUpId.Equals("powerup_changecolor"))
				{
					puName = "Diamond Seamstress";
					colorOne = Constants.COLORS[6];
					colorTwo = Constants.COLORS[7];
					puDescription = "HUD_PU_RARITY_DESCRIPTION";
				}
				else if (powerUpId.Equals("powerup_square"))
				{
					puName = "Party Cannon";
					colorOne = Constants.COLORS[8];
					colorTwo = Constants.COLORS[9];
					puDescription = "HUD_PU_PINKIE_PIE_DESCRIPTION";
				}
				else if (powerUpId.Equals("powerup_row"))
				{
					puName = "Critter Charge";
					colorOne = Constants.COLORS[10];
					colorTwo = Constants.COLORS[11];
					puDescription = "HUD_PU_FLUTTERSHY_DESCRIPTION";
				}
				else if (powerUpId.Equals("powerup_destroycolor"))
				{
					puName = "Magic Blast";
					colorOne = Constants.COLORS[12];
					colorTwo = Constants.COLORS[13];
					puDescription = "HUD_PU_TWILIGHT_SPARKLE_DESCRIPTION";
				}
				
				PUName.text = puName;
				PUName.color = colorOne;
				PUName.GetComponent<Outline>().effectColor = colorTwo;
				
				// The description values above are localization keys, while the names are shown as
				// written.
				puDescription = LanguageManager.Instance.GetTextValue(puDescription);
				
				PUDescription.text = puDescription;
				PUDescription.color = colorOne;
			}
		}
	}

	/// <summary>
	/// Only hides visuals; the provider's current power-up is not cancelled here.
	/// </summary>
	public void HidePowerUp()
	{
		if (PUImageToShow != null)
		{
			PUImageToShow.gameObject.SetActive(false);
		}
		
		if (DescriptionContainer != null)
		{
			DescriptionContainer.SetActive(false);
		}
		
		if (SelectedFX != null)
		{
			SelectedFX.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing for power-ups the board does not track. A rechargeable swaps the plain counter
	/// for the fill visual and syncs it with current progress; others show the plain counter.
	/// </summary>
	public void SetRechargeable()
	{
		if (Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount.ContainsKey(powerUpId))
		{
			
			if (IsRechargeable)
			{
				if (RechargeableInProgress != null)
				{
					RechargeableInProgress.SetActive(true);
					DefaultCounter.SetActive(false);
				
					if (MLPGameManager.Instance.currentRechargeablePU != null) UpdateWater(MLPGameManager.Instance.currentRechargeablePU, MLPGameManager.Instance.currentRechargeablePU.Progress());
				}
			}
			else
			{
				if (DefaultCounter != null)
				{
					DefaultCounter.SetActive(true);
				}	
			}
			
			UpdateCounter();
			UpdateImage();
		}
	}
	
	/// <summary>
	/// The button is enabled exactly when the board tracks powerUpId, and otherwise counter keeps
	/// its previous value. Texts are blank for untracked or non-consumable power-ups, and the
	/// rechargeable text also hides negative counts.
	/// </summary>
	public void UpdateCounter()
	{
		if (Match3BoardGameLogic.Instance.BoardData != null &&
			Match3BoardGameLogic.Instance.BoardData.PowerUpProvider != null &&
			Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount != null &&
		    Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount.ContainsKey(powerUpId))
		{
			button.enabled		= true;
			counter				= Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount[powerUpId];
		}
		else
		{
			button.enabled = false;
		}

		if (counterTxt != null && !IsRechargeable)
		{
			counterTxt.text		= (button.enabled && IsConsumible ? counter.ToString() : string.Empty);
		}
		
		if (rechargeableCounterTxt != null && IsRechargeable)
		{
			rechargeableCounterTxt.text = (button.enabled && IsConsumible && counter >= 0) ? counter.ToString() : string.Empty;
		}
	}

	/// <summary>
	/// Tracked power-ups get the enabled sprite without a lock. Others get the disabled sprite and
	/// the lock, and on levels without a Boss_ID also get the localized unlock text formatted with
	/// GetLevelToUnlock.
	/// </summary>
	public void UpdateImage()
	{
		if (Match3BoardGameLogic.Instance.BoardData == null)
		{
			return;
		}

		if (Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.PowerUpsCount.ContainsKey(powerUpId))
		{
			powerUpIcon.enabled = true;
			powerUpIcon.sprite  = enabledImage;

			if (lockImage != null)
			{
				lockImage.gameObject.SetActive(false);
			}

			if (LevelToUnlockText != null)
			{
				LevelToUnlockText.gameObject.SetActive(false);
			}
		}
		else
		{
			powerUpIcon.sprite = disabledImage;

			if (lockImage != null)
			{
				lockImage.gameObject.SetActive(true);
			}

			if (LevelToUnlockText != null && string.IsNullOrEmpty(MLPLevelManager.Instance.GetCurrentLevelInfo().Boss_ID))
			{
				LevelToUnlockText.gameObject.SetActive(true);

				string unlock = LanguageManager.Instance.GetTextValue("UI_PROFILE_PU_LOCKED_TEXT");

				if (unlock != null)
				{
					unlock = string.Format(unlock, GetLevelToUnlock().ToString());
					LevelToUnlockText.text = unlock;
				}
			}
		}
	}

	/// <summary>
	/// Returns -1 when there is no store id or it has no unlock-level entry, and that -1 is then
	/// what the unlock text shows.
	/// </summary>
	public int GetLevelToUnlock ()
	{
		int level = -1;

		if (!string.IsNullOrEmpty(StorePowerUpId) && MLPConstants.PUStoreUnlockLevels.ContainsKey(StorePowerUpId))
		{
			level = MLPConstants.PUStoreUnlockLevels[StorePowerUpId];
		}

		return level;
	}

	#endregion
}

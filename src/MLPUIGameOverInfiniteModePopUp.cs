/*
 * Infinite-mode game-over popup: on enable it pauses and disables the board, subscribes to
 * continue-manager events and fills either a friends section or a continue section, depending on
 * whether the session has available friends. The continue section clones one template element per
 * item of the current continue pack, picking the template by store item type. Continue asks the
 * continue manager to apply the current pack when the board's matches finder reports matches, and
 * otherwise just closes. The pack-applied handler then closes the popup, resets the tile input
 * lock and restarts the board. Exit costs a life and opens the retry popup once the close
 * animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MLPUIGameOverInfiniteModePopUp : MLPUIManager
{
	public Text PriceText;
	public Text ExtraMovesText;
	public Text ExtraMovesText2;
	
	public Text TitleText;
	public Text CoinsText;

	public Text KeepGoinText;
	public Text ContinueText;

	public RectTransform CoinsIcon;
	
	public Text TotalFriendCounterText;



	public int Price;
	public int ExtraMoves;

	/// <summary>
	/// Localization keys for the title; the time key is used when the level's lose condition is a
	/// TimeLoseCondition, and the moves key for any other non-null condition.
	/// </summary>
	private string NoMoreMovesKey = "UI_NO_MOVES_TITLE";
	private string NoMoreTimeKey = "UI_NO_TIME_TITLE";

	/// <summary>
	/// Set by whichever Fill method runs during Init; HandleOnContinuePackApplied reads its
	/// StoreItemId, so it has to be assigned before a pack-applied event arrives.
	/// </summary>
	protected MLPContinuePack currentPack;

	public RectTransform continuesContainer;
	public RectTransform friendsContainer;
			
	public MLPGameOverElement movesTimeElement;
	public MLPGameOverElement boosterElement;
	public MLPGameOverElement powerUpElement;

	
	public RectTransform FreeContinueButton;
	public RectTransform VideoContinueButton;
	public RectTransform KeepGoingVideoContinueContent;

	public MLPUInfiniteModeGOScrollController FriendsController;
	public MLPUIContinueFriendElement ScrollElementPrefab;

	public MLPInviteButtonController InviteButtonController;

	/// <summary>
	/// Recomputed on every Init from the session's available friends, so the inspector value is
	/// overwritten.
	/// </summary>
	public bool ContinueWithFriends = true;
	
	public Text FriendCounterText;
	//Special method to fill the friends scroll
	private void FillFriendsSection()
	{
		friendsContainer.gameObject.SetActive(true);
		continuesContainer.gameObject.SetActive(false);
		

		ContinueText.gameObject.SetActive(true);
		KeepGoinText.gameObject.SetActive(false);
		PriceText.gameObject.SetActive(false);
        // The price text is written while hidden, so it still holds a value if another path shows
        // it.
        PriceText.text = Price.ToString();
        CoinsIcon.gameObject.SetActive(false);
		
		FriendCounterText.text = Singleton<MLPContinueManager>.Instance.SessionUsedFriends.Count.ToString();
		

		// Remaining friends = total available minus all-time used; session-used friends are not
		// subtracted here but are in HandleOnUsedFriendUpdated, e.g. 10 total, 3 used and 2
		// session-used shows 7 here and 5 after an update.
		TotalFriendCounterText.text =( Singleton<MLPContinueManager>.Instance.TotalAvaiableFriends.Count - Singleton<MLPContinueManager>.Instance.UsedFriends.Count).ToString();
		

		currentPack = Singleton<MLPContinueManager>.Instance.GetCurrentContinueFriendsPack();


	}
	
	private void FillContinueSection()
	{
		friendsContainer.gameObject.SetActive(false);
		continuesContainer.gameObject.SetActive(true);
		KeepGoingVideoContinueContent.gameObject.SetActive(false);
		


		///we only want to destroy them if we are going to add others
		ClearContinuesElements();

		// When no matches are reported and ContinueCount is still 0, it is raised to 1 before the
		// pack is fetched, so GetCurrentContinuePack sees a non-zero count.
		if (!Match3BoardGameLogic.Instance.MatchesFinder.MatchesFound())
		{
			if (Singleton<MLPContinueManager>.Instance.ContinueCount == 0){
				Singleton<MLPContinueManager>.Instance.ContinueCount++;
			}
		}
		
		/// Get all the continues avaiables
		currentPack = Singleton<MLPContinueManager>.Instance.GetCurrentContinuePack();

		/// retrieve store item data inside a continue

		MLPStoreItemData storeItem = Singleton<MLPStoreManager>.Instance.GetItem(currentPack.StoreItemId);

		if (storeItem != null)
		{
			
			if (storeItem.PackItems.Count > 0)
			{
				/// Update the template according to continue values

				Price = int.Parse(storeItem.Price);
				// A price of 0 shows the plain continue label without price or coin icon; any
				// other price shows the keep-going label, the price and the coin icon.
				if (Price == 0) {
					ContinueText.gameObject.SetActive(true);
					KeepGoinText.gameObject.SetActive(false);
					PriceText.gameObject.SetActive(false);
					PriceText.text = Price.ToString();
					CoinsIcon.gameObject.SetActive(false);
				} else {
					ContinueText.gameObject.SetActive(false);
					KeepGoinText.gameObject.SetActive(true);
					PriceText.gameObject.SetActive(true);
					PriceText.text = Price.ToString();
					CoinsIcon.gameObject.SetActive(true);
				}
				

				/// retrieve again each item
				foreach (string itemId in storeItem.PackItems)
				{
					MLPStoreItemData item = Singleton<MLPStoreManager>.Instance.GetItem(itemId);

					if (item != null)
					{
						MLPGameOverElement newItemElement = null;

						switch(item.Type)
						{
						case MLPStoreItemType.ContinueMovesTime:
							newItemElement = Instantiate(movesTimeElement);
							break;
						case MLPStoreItemType.Booster:
							newItemElement = Instantiate(boosterElement);
							break;
						case MLPStoreItemType.PowerUp:
							newItemElement = Instantiate(powerUpElement);
							break;
						}

						if (newItemElement != null)
						{
							// Setting transform.parent keeps world scale, so localScale is reset
							// to one after reparenting into the container.
							newItemElement.transform.parent = continuesContainer;
							newItemElement.transform.localScale = Vector3.one;
							newItemElement.Init(item);
						}
					}
				}
			}
		}
	}

	public override void Init()
	{
		InitWithoutCoroutine();
	}

	/// <summary>
	/// Friends mode is decided before base.Init so the choice between the two Fill methods uses the
	/// current session state.
	/// </summary>
	protected void InitWithoutCoroutine()
	{
		if (Singleton<MLPContinueManager>.Instance.SessionAvaiablesFriends != null && Singleton<MLPContinueManager>.Instance.SessionAvaiablesFriends.Count > 0)
		{
			ContinueWithFriends = true;
		}
		else
		{
			ContinueWithFriends = false;
		}

		base.Init();

		MLPLevelData level = MLPLevelManager.Instance.GetCurrentLevelInfo();

		// With a null lose condition the title text is left as it was.
		AbstractLoseCondition loseCondition = level.GetLoseCondition();
		if (loseCondition != null)
		{
			if (loseCondition is TimeLoseCondition)
			{
				TitleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(NoMoreTimeKey);
			}
			else
			{
				TitleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(NoMoreMovesKey);
			}
		}

		if (!ContinueWithFriends)
		{
			FillContinueSection();
		}
		else
		{
			FillFriendsSection();
		}
		



		// Unity object checks also treat a destroyed Text as absent.
		if (CoinsText)
		{
			int money = Singleton<MLPPlayerManager>.Instance.GetMoney();
			CoinsText.text = money.ToString();
		}

		
		if (FriendsController)
		{
			FriendsController.Init(ScrollElementPrefab);
		}

		if (InviteButtonController)
		{
			InviteButtonController.Init(this,animator);
		}
		
	}

	/// <summary>
	/// Same steps as InitWithoutCoroutine spread over end-of-frame waits, but it always fills the
	/// continue section and never the friends section.
	/// </summary>
	protected IEnumerator InitCoroutine()
	{
		yield return new WaitForEndOfFrame();

		base.Init();

		yield return new WaitForEndOfFrame();

		MLPLevelData level = MLPLevelManager.Instance.GetCurrentLevelInfo();

		yield return new WaitForEndOfFrame();

		AbstractLoseCondition loseCondition = level.GetLoseCondition();
		if (loseCondition != null)
		{
			if (loseCondition is TimeLoseCondition)
			{
				TitleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(NoMoreTimeKey);
			}
			else
			{
				TitleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(NoMoreMovesKey);
			}
		}

		yield return new WaitForEndOfFrame();

		FillContinueSection();

		yield return new WaitForEndOfFrame();

		if (CoinsText)
		{
			int money = Singleton<MLPPlayerManager>.Instance.GetMoney();
			CoinsText.text = money.ToString();
		}

		yield return new WaitForEndOfFrame();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		if (Match3BoardGameLogic.Instance != null)
		{
			Match3BoardGameLogic.Instance.Pause(true);
			Match3BoardGameLogic.Instance.SetBoardEnabledState(false);
		}

		// Static events are subscribed before Init and removed in OnDisable, so a disabled popup
		// receives no pack or friend updates.
		MLPContinueManager.OnContinuePackApplied += HandleOnContinuePackApplied;
		MLPContinueManager.OnUsedFriendUpdated += HandleOnUsedFriendUpdated;
			
		Init();
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		MLPContinueManager.OnContinuePackApplied -= HandleOnContinuePackApplied;
		MLPContinueManager.OnUsedFriendUpdated -= HandleOnUsedFriendUpdated;
	
	}

	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop and
	/// indexing by i reaches every child.
	/// </summary>
	private void ClearContinuesElements()
	{
		for (int i = 0; i < continuesContainer.childCount; i++)
		{
			GameObject.Destroy(continuesContainer.GetChild(i).gameObject);
		}
	}

		
	public override void BackButtonAction(bool thereArePopUpsInQueue)
	{
		Exit();
	}

	protected override MLPPopUpType GetPortraitType()
    {
        return MLPPopUpType.GameOverInfiniteMode;
    }
    protected override MLPPopUpType GetLandscapeType()
    {   
        return MLPPopUpType.GameOverInfiniteModeLandscape;
	}
	
	/// <summary>
	/// ClosePopUp starts the close animation; the callback assigned afterwards runs when it
	/// finishes, dismissing, showing the retry popup and costing a life.
	/// </summary>
	public void Exit()
	{
		ClosePopUp();
		AnimationFinishedCallback = (uimanager) =>
		{
			Dismiss();
			ShowPopUp(MLPPopUpType.RetryLevelPortrait,MLPPopUpType.RetryLevelLandscape, true, false);

			Singleton<MLPLivesManager>.Instance.LoseLife();
		};
	}

	public void Continue()
	{
		// In friends mode nothing happens until at least one friend was picked in this session.
		if (ContinueWithFriends && Singleton<MLPContinueManager>.Instance.SessionUsedFriends.Count <= 0)
		{
			return;
		}

		if (Match3BoardGameLogic.Instance.MatchesFinder.MatchesFound())
		{
			Singleton<MLPContinueManager>.Instance.UseCurrentContinuePack();
		}
		else
		{
			ClosePopUp();
		}
	}

	
	protected void FillTimeLoseCondition()
	{
		TitleText.text = "No more time";
		
		ExtraMovesText2.text = ExtraMoves +" more seconds";
	}

	/// <summary>
	/// Uses the current label text as the format string, replacing its {0} placeholder with Price
	/// or ExtraMoves.
	/// </summary>
	protected void FillMovesLoseCondition()
	{
		PriceText.text = string.Format(PriceText.text,Price);
		
		ExtraMovesText.text = string.Format(ExtraMovesText.text, ExtraMoves);
		ExtraMovesText2.text = string.Format(ExtraMovesText2.text, ExtraMoves);
	}

	/// <summary>
	/// Open the shop to buy coins
	/// </summary>
	public void ShowCoins()
	{
		ClosePopUp();

		AnimationFinishedCallback = (uimanager) =>
		{
			Dismiss(true);

			ClearContinuesElements();

			MLPUIBuyCoinsPopUp.FromGameOver = true;
			ShowPopUp(MLPPopUpType.BuyCoinsPortrait,MLPPopUpType.BuyCoinsLandscape);
		};
	}

	/// <summary>
	/// The continue manager updates the list; counters refresh through the OnUsedFriendUpdated
	/// event handled below.
	/// </summary>
	public void AddRemoveFriend(bool toAdd)
	{
		Singleton<MLPContinueManager>.Instance.UpdateFriendList(toAdd);
	}

	private void HandleOnContinuePackApplied(MLPContinueManager arg1, MLPContinuePack packApplied)
	{
		// Only the pack this popup showed reacts; packs with another store id are ignored.
		if(packApplied != null && packApplied.StoreItemId == currentPack.StoreItemId)
		{
			// Closing waits for the end of the frame, while the input lock reset and board restart
			// happen immediately.
			StartCoroutine(ClosePopCoroutine());
			AbstractTileInput.Instance.ResetLock();
			Match3BoardGameLogic.Instance.Restart();
		}
	}

	private void HandleOnUsedFriendUpdated()
	{
		FriendCounterText.text = Singleton<MLPContinueManager>.Instance.SessionUsedFriends.Count.ToString();
		TotalFriendCounterText.text =( Singleton<MLPContinueManager>.Instance.TotalAvaiableFriends.Count - Singleton<MLPContinueManager>.Instance.UsedFriends.Count - Singleton<MLPContinueManager>.Instance.SessionUsedFriends.Count).ToString();

	}
	/// <summary>
	/// Waits one end of frame before starting the close animation.
	/// </summary>
	protected IEnumerator ClosePopCoroutine()
	{
		yield return new WaitForEndOfFrame();
		ClosePopUp();
	}
}

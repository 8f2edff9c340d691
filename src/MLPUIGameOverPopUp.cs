/*
 * Standard game-over popup that pauses and disables the board on enable, titles itself by lose
 * condition and lists the current continue pack's items. The continue control shown depends on the
 * pack price and on rewarded-video availability. Continue, KeepGoing and a rewarded video all lead
 * to the continue manager applying the current pack when the board's matches finder reports
 * matches; any non-null applied pack then closes the popup, resets the input lock and restarts the
 * board. Exit opens a preconfigured retry popup after the close animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MLPUIGameOverPopUp : MLPUIManager
{
	public Text ExtraMovesText;
	public Text ExtraMovesText2;
	public Text TitleText;
	public Text CoinsText;

	public Text PriceText;
	public Text KeepGoingPriceText;
	
	public RectTransform KeepGoingButton;
	public RectTransform FreeContinueButton;
	public RectTransform VideoContinueButton;
	public RectTransform KeepGoingVideoContinueContent;

	public int Price;
	public int ExtraMoves;

	private string NoMoreMovesKey = "UI_NO_MOVES_TITLE";
	private string NoMoreTimeKey = "UI_NO_TIME_TITLE";

	protected MLPContinuePack currentPack;
	protected MLPContinuePack secondPack;

	public RectTransform continuesContainer;

	/// <summary>
	/// Guards HandheldOnVideoRewarded so repeated reward events trigger Continue once;
	/// VideoContinue clears it before playing a video.
	/// </summary>
	private bool videoContinueUsed;
			
	public MLPGameOverElement movesTimeElement;
	
	public MLPGameOverElement boosterElement;
	public MLPGameOverElement powerUpElement;
	

	/// <summary>
	/// Builds the item list as in the infinite-mode popup and finishes by filling the price and
	/// extra-moves labels.
	/// </summary>
	private void FillContinueSection()
	{
		///we only want to destroy them if we are going to add others
		ClearContinuesElements();

		// When no matches are reported and ContinueCount is still 0, it is raised to 1 before the
		// current pack is fetched.
		if (!Match3BoardGameLogic.Instance.MatchesFinder.MatchesFound())
		{
			if (Singleton<MLPContinueManager>.Instance.ContinueCount == 0){
				Singleton<MLPContinueManager>.Instance.ContinueCount++;
			}
		}
		
		/// Get all the continues avaiables
		currentPack = Singleton<MLPContinueManager>.Instance.GetCurrentContinuePack();
		secondPack = Singleton<MLPContinueManager>.Instance.GetNextContinuePack();

		/// retrieve store item data inside a continue

		MLPStoreItemData storeItem = Singleton<MLPStoreManager>.Instance.GetItem(currentPack.StoreItemId);

		if (storeItem != null)
		{

			if (storeItem.PackItems.Count > 0)
			{
				/// Update the template according to continue values
				ShowContinueButton(storeItem);

				
				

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
							// Reparenting keeps world scale, so localScale is reset to one
							// afterwards.
							newItemElement.transform.parent = continuesContainer;
							newItemElement.transform.localScale = Vector3.one;
							newItemElement.Init(item);
						}
					}
				}
			}
		}

		FillMovesLoseCondition();
	}

	public override void Init()
	{
		InitWithoutCoroutine();
	}

	protected void InitWithoutCoroutine()
	{
		base.Init();

		MLPLevelData level = MLPLevelManager.Instance.GetCurrentLevelInfo();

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

		FillContinueSection();

		if (CoinsText)
		{
			int money = Singleton<MLPPlayerManager>.Instance.GetMoney();
			CoinsText.text = money.ToString();
		}
	}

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

		// Both static events are removed again in OnDisable.
		MLPVideoRewardManager.OnRewardBasedVideoRewarded += HandheldOnVideoRewarded;
		MLPContinueManager.OnContinuePackApplied += HandleOnContinuePackApplied;

		Init();
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		MLPVideoRewardManager.OnRewardBasedVideoRewarded -= HandheldOnVideoRewarded;
		MLPContinueManager.OnContinuePackApplied -= HandleOnContinuePackApplied;
	}

	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so indexing by i still visits every child.
	/// </summary>
	private void ClearContinuesElements()
	{
		for (int i = 0; i < continuesContainer.childCount; i++)
		{
			GameObject.Destroy(continuesContainer.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Price 0 with a rewarded video available shows VideoContinueButton for a fake user and
	/// KeepGoingVideoContinueContent otherwise; price 0 without video shows FreeContinueButton; any
	/// other price shows KeepGoingButton.
	/// </summary>
	protected void ShowContinueButton(MLPStoreItemData continueTier)
	{
		// Throws FormatException if the store price is not an integer string.
		Price = int.Parse(continueTier.Price);

		KeepGoingVideoContinueContent.gameObject.SetActive(false);
		FreeContinueButton.gameObject.SetActive(false);
		VideoContinueButton.gameObject.SetActive(false);
		
		KeepGoingVideoContinueContent.gameObject.SetActive(false);
		
		if (Price == 0)
		{
			if (Singleton<MLPVideoRewardManager>.Instance.IsVideoRewardContinueAvaiable())
			{
				if (Singleton<MLPPlayerManager>.Instance.IsFakeUser())
				{
					VideoContinueButton.gameObject.SetActive(true);
				}
				else
				{
					KeepGoingVideoContinueContent.gameObject.SetActive(true);
				}
			}
			else
			{
				FreeContinueButton.gameObject.SetActive(true);
			}
		}
		else
		{
			KeepGoingButton.gameObject.SetActive(true);
		}
	}
	
	
	public override void BackButtonAction(bool thereArePopUpsInQueue)
	{
		Exit();
	}

	protected override MLPPopUpType GetPortraitType()
    {
        return MLPPopUpType.GameOver;
    }
    protected override MLPPopUpType GetLandscapeType()
    {   
        return MLPPopUpType.GameOverLandscape;
	}

	protected override void ChangeBetweenOrientations(GM3ScreenOrientation newOrientation)
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so orientation changes go through unless
		// VIDEO_REWARDED was stored as non-zero.
		if(PlayerPrefs.GetInt("VIDEO_REWARDED") == 0) {

			base.ChangeBetweenOrientations(newOrientation);
		}
	}
	
	/// <summary>
	/// Unlike the infinite-mode popup, no life is taken here; the retry popup is preconfigured
	/// before it is shown.
	/// </summary>
	public void Exit()
	{
		ClosePopUp();
		AnimationFinishedCallback = (uimanager) =>
		{
			Dismiss();
			MLPUIRetryLevelPopUp.PreConfig("Fail",true,true);
			ShowPopUp(MLPPopUpType.RetryLevelPortrait,MLPPopUpType.RetryLevelLandscape, true, false);
		};
	}

	public void Continue()
	{
		if (Match3BoardGameLogic.Instance.MatchesFinder.MatchesFound())
		{
			Singleton<MLPContinueManager>.Instance.UseCurrentContinuePack();
		}
		else
		{
			ClosePopUp();
		}
	}

	/// <summary>
	/// Raises ContinueCount before applying the pack, and only when matches are reported; otherwise
	/// it just closes.
	/// </summary>
	public void KeepGoing()
	{
		if (Match3BoardGameLogic.Instance.MatchesFinder.MatchesFound())
		{
			Singleton<MLPContinueManager>.Instance.ContinueCount++;
			Singleton<MLPContinueManager>.Instance.UseCurrentContinuePack();
		}
		else
		{
			ClosePopUp();
		}
	}

	/// <summary>
	/// The reward arrives later through OnRewardBasedVideoRewarded and is handled by
	/// HandheldOnVideoRewarded.
	/// </summary>
	public void VideoContinue()
	{
		videoContinueUsed = false;
		Singleton<MLPVideoRewardManager>.Instance.PlayRewardVideo();

	}
	
	protected void FillTimeLoseCondition()
	{
		TitleText.text = "No more time";
		
		ExtraMovesText2.text = ExtraMoves +" more seconds";
	}

	protected void FillMovesLoseCondition()
	{
		// Price labels show the store's raw price string, while the extra-moves labels use the
		// inspector value ExtraMoves.
		MLPStoreItemData continueTier = Singleton<MLPStoreManager>.Instance.GetItem(currentPack.StoreItemId);
		if (KeepGoingPriceText)
		{
			KeepGoingPriceText.text = continueTier.Price;
		}
		if (PriceText)
		{
			PriceText.text = continueTier.Price;
		}
		if (ExtraMovesText)
		{
			ExtraMovesText.text = ExtraMoves.ToString();
		}
		if (ExtraMovesText2)
		{
			ExtraMovesText2.text = ExtraMoves.ToString();
		}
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
	
    private void HandheldOnVideoRewarded(string type, double amount)
    {
		// Reward type and amount are ignored; after the first reward it records ContinueByVideo=1
		// in PlayerPrefs and runs Continue.
		if (videoContinueUsed)
		{
			return;
		}
		videoContinueUsed = true;
		PlayerPrefs.SetInt("ContinueByVideo",1);
		Continue();
	}

	private void HandleOnContinuePackApplied(MLPContinueManager arg1, MLPContinuePack packApplied)
	{
		// Any non-null pack closes this popup, with no check against currentPack.
		if(packApplied != null)
		{
			StartCoroutine(ClosePopCoroutine());
			AbstractTileInput.Instance.ResetLock();
			Match3BoardGameLogic.Instance.Restart();
		}
	}

	protected IEnumerator ClosePopCoroutine()
	{
		yield return new WaitForEndOfFrame();
		ClosePopUp();
	}
}

/*
 * Shows the store item held in the static StoreElementToBuy, which callers set before opening.
 * Each enable runs Init, which fills the title, image, amount, texts, price and coin count and
 * re-enables the buy button, and subscribes to purchase success. Purchase disables the button and
 * then either opens a confirmation popup or buys directly. A success event for the same item id
 * plays the coin sound and closes the popup. Closing dismisses after the animation, and Dismiss
 * clears StoreElementToBuy.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;
using SmartLocalization;

public class MLPUIBuyItemPopUp : MLPUIManager
{	
	/// <summary>
	/// e.g. an amount of 5 shows as "x5".
	/// </summary>
	public const string AMOUNT_TEXT_FORMAT = "x{0}";
	
	/// <summary>
	/// Static and shared: set before opening and cleared in Dismiss.
	/// </summary>
	public static MLPStoreItemData StoreElementToBuy;

	public RectTransform PurchaseItemImageContainer;
	public Text TitleText;
	public Text CoinsCounter;
	public Text PurchaseAmountText;
	public Text PurchaseDetailsTitle;
	public Text PurchaseDetailsText;
	public Text PurchasePrice;
	/// <summary>
	/// When true, Purchase opens the BuySure popup instead of buying directly.
	/// </summary>
	public bool NeedPurchaseConfirmation;
	public bool purchased;
	
	public Button PurchaseButton;
	
	public AudioClip CoinsSound;
	
	#region UnityLifeCircle
	
	public override void Init()
	{
		base.Init();
		
		InitHUD();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		Init();
		
		MLPStoreManager.OnStoreItemBuySuccess += HandleOnStoreItemBuySuccess;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		MLPStoreManager.OnStoreItemBuySuccess -= HandleOnStoreItemBuySuccess;
	}
	
	#endregion
	
	public override void ClosePopUp()
	{
		// Remove Tracking for StoreItem Bought, so new items won't be inside the tracking anymore
		PlayerPrefs.DeleteKey("TRACK_STORE_ITEM_BOUGHT");
		
		base.ClosePopUp();
		
		// Dismissal and re-enabling input wait for the close animation; an exception is logged
		// instead of escaping.
		AnimationFinishedCallback = delegate (MLPAnimatorCallbackReceiver uimanager)
		{
			Dismiss(false);
			
			// This is a small fail safe in case the popup is destroyed by an event
			try
			{	
				AbstractTileInput.Instance.EnableInput();
			}
			catch(System.Exception e)
			{
				Debug.LogException(e);
			}
		};
	}
	
	protected override void HandleOnPopUpDismissed (MLPUIManager uiManager)
	{
		base.HandleOnPopUpDismissed (uiManager);
	}

	public override void Dismiss (bool clearQueue, System.Action<MLPAnimatorCallbackReceiver> DismissCallback = null)
	{
		base.Dismiss(clearQueue, DismissCallback);
		
		// Cleared after the base dismissal, so the next opening shows only an item that has been
		// set again; with null, the Update methods skip their work.
		StoreElementToBuy = null;
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.BuyItem;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.BuyItemLandscape;
	}
	
	protected void InitHUD()
	{
		UpdateTitle();
		UpdatePurchaseItemImage();
		UpdatePurchaseDetails();
		UpdateCoinsCounter();
		
		if(PurchaseButton != null)
		{
			PurchaseButton.enabled = true;
		}
	}
	
	protected virtual void UpdateTitle()
	{
		if(TitleText != null && StoreElementToBuy != null)
		{			
			// Name and Description are localisation keys that LanguageManager resolves to text.
			TitleText.text = LanguageManager.Instance.GetTextValue(StoreElementToBuy.Name);
		}
	}
	
	protected virtual void UpdatePurchaseItemImage()
	{
		if(PurchaseItemImageContainer != null && StoreElementToBuy != null && !string.IsNullOrEmpty(StoreElementToBuy.ItemImageContainerName))
		{
			// Clean all Childs
			for(int i = 0, count = PurchaseItemImageContainer.childCount; i < count; i ++)
			{
				// Destroy is deferred to the end of the frame, so the cached count and the indexes
				// stay valid while every old child is marked for removal.
				Destroy(PurchaseItemImageContainer.GetChild(i).gameObject);
			}

			// The item's path must name a RectTransform prefab under Resources.
			RectTransform itemImageRectTransform = Instantiate(Resources.Load<RectTransform>(StoreElementToBuy.GetItemImageContainerPath())) as RectTransform;
			itemImageRectTransform.SetParent(PurchaseItemImageContainer);
			itemImageRectTransform.localScale = Vector3.one;
			// Zero offsets stretch the image to fill the container's anchors.
			itemImageRectTransform.offsetMin = Vector2.zero;
			itemImageRectTransform.offsetMax = Vector2.zero;
			itemImageRectTransform.gameObject.SetActive(true);
		}
	}
	
	protected virtual void UpdatePurchaseDetails()
	{
		if(StoreElementToBuy != null)
		{
			if(PurchaseAmountText != null)
			{
				string amount = StoreElementToBuy.Amount.ToString();
				
				// Packs show how many items they hold, e.g. a pack of 3 items reads "x3" whatever
				// Amount is.
				if(StoreElementToBuy.Type == MLPStoreItemType.Pack)
				{
					amount = StoreElementToBuy.PackItems.Count.ToString();
				}
				
				PurchaseAmountText.text = string.Format(AMOUNT_TEXT_FORMAT, amount);
			}
			
			if(PurchaseDetailsTitle != null)
			{
				PurchaseDetailsTitle.text = LanguageManager.Instance.GetTextValue(StoreElementToBuy.Name);
			}
			
			if(PurchaseDetailsText != null)
			{
				PurchaseDetailsText.text = LanguageManager.Instance.GetTextValue(StoreElementToBuy.Description);
			}
			
			if(PurchasePrice != null)
			{
				PurchasePrice.text = StoreElementToBuy.Price;
			}
		}
	}
	
	protected virtual void UpdateCoinsCounter()
	{
		if(CoinsCounter != null)
		{
			CoinsCounter.text = Singleton<MLPPlayerManager>.Instance.GetMoney().ToString();
		}
	}
	
	public void Purchase()
	{
		if(StoreElementToBuy != null)
		{
			if(PurchaseButton != null)
			{
				// Disabled to block repeat taps while a purchase is pending; InitHUD enables it
				// again on the next Init.
				PurchaseButton.enabled = false;
			}
			
			if(NeedPurchaseConfirmation)
			{
				ShowPopUp(MLPPopUpType.BuySure, false, false);
			}
			else
			{
				// Buys one unit with no store source.
				Singleton<MLPStoreManager>.Instance.BuyItem(StoreElementToBuy.Id, false, MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource.None, 1);
			}
		}
	}
	
	public void ShowBuyCoinsPopUp()
	{
		ClosePopUp();
		
		// This callback replaces the one ClosePopUp just set, so on this path the popup isn't
		// dismissed through that callback.
		AnimationFinishedCallback = delegate (MLPAnimatorCallbackReceiver uimanager)
		{
			// This is a small fail safe in case the popup is destroyed by an event
			try
			{
				AbstractTileInput.Instance.EnableInput();
			}
			catch(System.Exception e)
			{
				Debug.LogException(e);
			}
			
			MLPUIManager.ShowCorrectPopUp(MLPPopUpType.BuyCoinsPortrait, MLPPopUpType.BuyCoinsLandscape, true);
		};
	}
	
	#region Callbacks
	
	protected virtual void HandleOnStoreItemBuySuccess (string storeItemId, bool isContinuable, MLPStoreManager.BuyType buyType)
	{
		// Success events for other items are ignored, and so are all events when no item is set.
		if(storeItemId != null && StoreElementToBuy != null && StoreElementToBuy.Id.Equals(storeItemId))
		{
			if(CoinsSound != null)
			{
				Singleton<SoundManager>.Instance.Play(CoinsSound);
			}
			
			ClosePopUp();
		}
	}
	
	#endregion
}

/*
 * Shows the out-of-lives popup, where the player can buy a lives refill, ask Facebook friends for
 * lives, or reach the more-lives-forever offer through an embedded MLPUINoMoreLivesPurchaseBanner.
 * Init checks saved player data to decide whether that banner is created. OnEnable and OnDisable
 * pair the store-event subscriptions for both the popup and the banner. ClosePopUp leaves its
 * follow-up work to AnimationFinishedCallback, and any successful store purchase closes the popup
 * while it is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MLPUILivesPopUp : MLPUIManager {
    // CONFIGURABLE
    public const string LIVES_STORE_ITEM = "lives_refill";
    public string LivesStoreItemId = String.Empty;

    // REFERENCES
    public MLPLivesTimerController LivesTimerController;
    public MLPLivesTimerController LivesTimerIndicator;
    public Text PriceText;

	/// <summary>
	/// Created in Init only while the more-lives pack is still locked; otherwise it keeps its
	/// previous value, so every use is null-checked.
	/// </summary>
	MLPUINoMoreLivesPurchaseBanner uiNoMoreLives;
	public RectTransform MoreLivesButton;
	public Text MoreLivesForeverPrice;
	public GameObject BuyingOverlay;

    // METHODS
    public override void Init() {
		if ( Singleton<MLPPlayerManager>.Instance.PlayerData.MoreLives_Unlocked ) {
			MoreLivesButton.gameObject.SetActive( false );
		}
		else {
			MoreLivesButton.gameObject.SetActive( true );
			uiNoMoreLives = new MLPUINoMoreLivesPurchaseBanner( MoreLivesButton, MoreLivesForeverPrice, BuyingOverlay );
		}

        if(LivesTimerController != null) {
            this.LivesTimerController.Init();
        }

        if(LivesTimerIndicator != null) {
            this.LivesTimerIndicator.Init();
        }

        // An empty inspector value falls back to the refill item id, which Buy then purchases.
        if(this.LivesStoreItemId == null || this.LivesStoreItemId.Length == 0) {
            this.LivesStoreItemId = LIVES_STORE_ITEM;
        }

        if(PriceText != null) {
            // The store price string must be a whole number, because int.Parse throws otherwise; a
            // price of "120" is shown as 120.
            int itemPrice = int.Parse(Singleton<MLPStoreManager>.Instance.GetItem(LIVES_STORE_ITEM).Price);
            PriceText.text = itemPrice.ToString();
        }

        base.Init();
    }

    protected override void OnEnable() {
        base.OnEnable();
        this.Init();
        // Paired with the removal in OnDisable; C# events keep every handler added, so an
        // unmatched enable would make one purchase close the popup once per extra subscription.
        MLPStoreManager.OnStoreItemBuySuccess += this.HandleOnStoreItemBuySuccess;

        if ( Singleton<MLPPlayerManager>.Instance.PlayerData.MoreLives_Unlocked ) {
			if ( MoreLivesButton != null ) {
				MoreLivesButton.gameObject.SetActive( false );
			}
		}
		else if ( uiNoMoreLives != null ) {
			MoreLivesButton.gameObject.SetActive( true );
			uiNoMoreLives.OnEnable();
		}
    }

    protected override void OnDisable() {
        base.OnDisable();
        MLPStoreManager.OnStoreItemBuySuccess -= this.HandleOnStoreItemBuySuccess;

        if ( uiNoMoreLives != null ) {
			uiNoMoreLives.OnDisable();
		}
    }

    /**
     * Closes the popup
     */
    public override void ClosePopUp() {
        base.ClosePopUp();
        // Assigned after base.ClosePopUp; when the close animation reports that it has finished,
        // this resets the retry-level popup's preset and dismisses this popup.
        this.AnimationFinishedCallback = (uimanager) => {
            MLPUIRetryLevelPopUp.PreConfig(string.Empty, false, false);
            Dismiss(false);
        };

		if ( uiNoMoreLives != null ) {
			uiNoMoreLives.ClosePopUp();
		}
    }

    #region Orientation
    protected override MLPPopUpType GetPortraitType() {
		return MLPPopUpType.LivesPopUp;
	}

	protected override MLPPopUpType GetLandscapeType() {
		return MLPPopUpType.LivesPopUpLandscape;
	}
	#endregion

    /**
     * Asks the friends
     */
    public void AskButton() {
        // ClosePopUp assigns its own callback, so this one must be set afterwards to replace it;
        // on this path the retry-level preset and Dismiss are skipped.
        this.ClosePopUp();
        this.AnimationFinishedCallback = (uimanager) => {
            this.AskFriends();
        };
    }

    /**
    * Asks the friends
    */
    public void AskFriends() {
        Debug.Log("[MLPUILivesPopUp] Ask Friends");

        if (Singleton<MLPSocialManager>.Instance.IsLoggedIn(MLPSocialNetwork.Facebook)) {
            ShowPopUp(MLPPopUpType.AskFriends, MLPPopUpType.AskFriendsLandscape, true);
        } else {
            Connect();
        }
    }

    protected void Connect() {
        if (!Singleton<MLPSocialManager>.Instance.IsLoggedIn(MLPSocialNetwork.Facebook)) {
            // Players not reported as adults are sent to the age gate instead of the Facebook
            // connect popup.
            if (Singleton<MLPAgeGateManager>.Instance.GetIsAdult()) {
                MLPUIManager.ShowCorrectPopUp(MLPPopUpType.ConnectFacebook, MLPPopUpType.ConnectFacebookLandscape, true);
            } else {
                MLPUIManager.ShowCorrectPopUp(MLPPopUpType.AgeGate, MLPPopUpType.AgeGateLandscape, true);
            }
        }
    }
    
    /**
    * Buys the lives
    */
    public void Buy()
    {
        Debug.Log("[MLPUILivesPopUp] Buy");
        Singleton<MLPStoreManager>.Instance.BuyItem(LivesStoreItemId, false, MLPAnalyticsData.MLPStoreAnalyticsData.StoreSource.None);
    }
    
    /// <summary>
    /// Runs for any purchased item id, not only the lives refill, for as long as the popup is
    /// enabled.
    /// </summary>
    protected void HandleOnStoreItemBuySuccess(string storeItemId, bool isContinuable, MLPStoreManager.BuyType buyType) {
        this.ClosePopUp();
    }
}

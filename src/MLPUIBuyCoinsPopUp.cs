/*
 * Drives the coin purchase popup. On enable it subscribes to store purchase events and to the
 * element's purchase-start event, then Init shows the coin balance, initialises the purchase
 * controller and hides the loading overlay. Purchase start shows the overlay; success, failure,
 * cancel and unsupported billing hide it. Failure and unsupported billing open BuyFailed, and
 * success opens BuySuccess. Closing sets a callback that dismisses after the close animation and,
 * when FromGameOver is set, reopens the game-over popup once.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween;

public class MLPUIBuyCoinsPopUp : MLPUIManager
{
	/// <summary>
	/// Static so a caller can set it before opening; the close callback clears it after using it.
	/// </summary>
	public static bool FromGameOver = false;
	
	public Text CoinsText;
	public MLPBuyCoinsController BuyCoinsController;
	public GameObject LoadingOverlay;

	#region UnityLifeCircle
	
	public override void Init()
	{
		LoadCoinsCounter();
		
		if(BuyCoinsController != null)
		{	
			Debug.Log("[MLPUIBuyCoinsPopUP] Init BuyCoinsCONTROLLER");
			
			BuyCoinsController.Init(null);
		}
		
		ShowBuyingOverlay(false);
		
		base.Init();
	}
	
	private void HandleOnStoreItemBuyCancelled(string obj)
	{
		Debug.Log("[MLPUIBuyCoinsPopUp] HandleOnStoreItemBuyCancelled");
		
		ShowBuyingOverlay(false);
		
		// Cancel, failure and unsupported billing re-enable raycasts; the success handler does
		// not.
		EnableRayCast(true);
	}

	private void HandleOnStoreItemBuyFailed(string obj)
	{
		Debug.Log("[MLPUIBuyCoinsPopUp] buy failed: " + obj);

		ShowBuyingOverlay(false);
		
		EnableRayCast(true);
		
		ShowPopUp(MLPPopUpType.BuyFailed, false, false);
	}

	private void HandleOnStoreItemBuySuccess(string itemID, bool isContinuable, MLPStoreManager.BuyType buyType)
	{
		Debug.Log("[MLPUIBuyCoinsPopUp] buy success: " + itemID);
		
		ShowPopUp(MLPPopUpType.BuySuccess, MLPPopUpType.BuySuccessLandscape, false, false, GM3ScreenOrientation.None, false);
		
		ShowBuyingOverlay(false);
	}
	
	private void HandleOnStartPurchaseProcess(string itemId)
	{
		ShowBuyingOverlay(true);
	}
	
	private void HandleOnStoreBillingNotSupported(string obj)
	{
		Debug.Log("[MLPUIBuyCoinsPopUp] billing not supported " + obj);
		ShowBuyingOverlay(false);
		
		EnableRayCast(true);
		
		ShowPopUp(MLPPopUpType.BuyFailed, false, false);
	}

	protected override void HandleOnPopUpDismissed (MLPUIManager uiManager)
	{
		base.HandleOnPopUpDismissed (uiManager);
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
			
		// Subscribed here and removed in OnDisable, so a disabled popup gets no store callbacks;
		// the two lists must stay matched or handlers pile up across enables.
		MLPStoreManager.OnStoreItemBuySuccess += HandleOnStoreItemBuySuccess;
		MLPStoreManager.OnStoreItemBuyFailed += HandleOnStoreItemBuyFailed;
		MLPStoreManager.OnStoreItemBuyCancelled += HandleOnStoreItemBuyCancelled;
		MLPStoreManager.OnStoreBillingNotSupported += HandleOnStoreBillingNotSupported;
		
		MLPUIBuyCoinsElement.OnStartPurchaseProcess += HandleOnStartPurchaseProcess;
		
		Init();
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		MLPStoreManager.OnStoreItemBuySuccess -= HandleOnStoreItemBuySuccess;
		MLPStoreManager.OnStoreItemBuyFailed -= HandleOnStoreItemBuyFailed;
		MLPStoreManager.OnStoreItemBuyCancelled -= HandleOnStoreItemBuyCancelled;
		MLPStoreManager.OnStoreBillingNotSupported -= HandleOnStoreBillingNotSupported;
		
		MLPUIBuyCoinsElement.OnStartPurchaseProcess -= HandleOnStartPurchaseProcess;
	}

	public override void BackButtonAction(bool thereArePopUpsInQueue)
	{
		// While the buying overlay is showing, the back button does nothing, so a pending purchase
		// can't be left that way; a missing overlay never blocks it.
		if(LoadingOverlay == null || LoadingOverlay.activeInHierarchy == false)
		{
			base.BackButtonAction(thereArePopUpsInQueue);
		}
	}
	
	#endregion

	public override void ClosePopUp ()
	{
		base.ClosePopUp ();
		
		// If we are in the middle of a purchase, when the exit button it's pressed we hide the overlay
		ShowBuyingOverlay(false);
		
		// Runs once the close animation has finished.
		AnimationFinishedCallback = delegate (MLPAnimatorCallbackReceiver uimanager)
		{
			Dismiss(false, null);

			if(FromGameOver)
			{
				FromGameOver = false;
				ShowPopUp(MLPPopUpType.GameOver, MLPPopUpType.GameOverLandscape, true, false, GM3ScreenOrientation.None, false);
			}

			
			// This is a small fail safe in case the popup is destroyed by an event
			try
			{
				// Input is re-enabled only in the gameplay scene; any exception is logged instead
				// of escaping the callback.
				if(Singleton<MLPLoadingManager>.Instance.GetCurrentScene() == MLPSceneEnum.GamePlay || Singleton<MLPLoadingManager>.Instance.GetCurrentScene() == MLPSceneEnum.GamePlay)
				{
					AbstractTileInput.Instance.EnableInput();
				}
			}
			catch(System.Exception e)
			{
				Debug.LogException(e);
			}
		};
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.BuyCoinsPortrait;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.BuyCoinsLandscape;
	}

	protected void LoadCoinsCounter()
	{
		if(CoinsText != null)
		{
			int coins = Singleton<MLPPlayerManager>.Instance.GetMoney();
			CoinsText.text = coins.ToString();
		}
	}
	
	protected void HideBuyingOverlay()
	{	
		ShowBuyingOverlay(false);
	}
	
	public void PurchaseCoins(string id)
	{
	}
	
	public void ShowBuyingOverlay(bool show)
	{
		Debug.Log("[MLPUIBuyCoins] Show Overlay " + show);
		if(LoadingOverlay != null)
		{
			LoadingOverlay.SetActive(show);
			// The overlay's Animator runs only while it is visible; the overlay needs an Animator
			// component.
			LoadingOverlay.GetComponent<Animator>().enabled = show;
		}
	}
}

using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.Runtime.InteropServices;

public class MLPKochavaController : MLPAnalyticsController {
#if UNITY_IOS
    [DllImport("__Internal")]
    private static extern void _kochavaAttribute(bool regularAttribution);
    
    [DllImport("__Internal")]
    private static extern void __SetUninstallTokenFromUnity(string deviceToken);
#endif
    
	public override void Init () {
	}

	public override void LoadRemoteData (JSONNode jsonData)
	{
	}

	public override bool TrackEvent (string eventName)
	{
        if (IsEnabled)
        {
            #if   UNITY_ANDROID && !UNITY_EDITOR
            AndroidKochavaController.Instance.SendEvent(eventName);
            #elif  UNITY_IOS && !UNITY_EDITOR
            #endif
        }

		return true;
	}

	public override bool TrackEvent (string eventName, params string[] eventParameters)
	{
		return TrackEvent (eventName);
	}

	public override bool TrackEvent (string eventName, float eventValue, params string[] eventParameters)
	{
        if (IsEnabled)
        {
            #if   UNITY_ANDROID && !UNITY_EDITOR
            AndroidKochavaController.Instance.SendEvent(eventName, eventValue.ToString());
            #elif  UNITY_IOS && !UNITY_EDITOR
            #endif
        }

        return true;
	}

	public override bool TrackTimedEvent (string eventName)
	{
		return this.TrackEvent (eventName);
	}

	public override bool TrackEndTimedEvent (string eventName)
	{
		return this.TrackEvent (eventName);
	}

	public override bool TrackEndTimedEvent (string eventName, string parameter, string parameterValue)
	{
		return this.TrackEndTimedEvent (eventName);
	}

	public override bool TrackEndTimedEvent (string eventName, Dictionary<string, string> eventParameters)
	{
		return this.TrackEndTimedEvent (eventName);
	}

	public override bool TrackPageView (string screenName)
	{
		return this.TrackEvent (screenName);
	}

	public override bool TrackError (MLPAnalyticsErrorCategory category, string errorMessage)
	{
		return true;
	}

	public override bool TrackTransaction (string transactionName, MLPAnalyticsTransactionType transactionType, float totalSpent, string currencyCode)
	{
		return true;
	}
	
	public override bool TrackBuy(string purchaseName, Dictionary<string, string> eventInfo, 
                                    bool fakePurchase = false, int LTV = 0, MLPAnalyticsManager.StoreTracker.PurchaseState state = MLPAnalyticsManager.StoreTracker.PurchaseState.NotVerified)
	{
        if (IsEnabled)
        {
            if (!fakePurchase)
            {
                #if   UNITY_ANDROID && !UNITY_EDITOR
                float currencyPrice = 0f;
                string currencyName = "EUR";
                if(state == MLPAnalyticsManager.StoreTracker.PurchaseState.Success || state == MLPAnalyticsManager.StoreTracker.PurchaseState.Restored)
                {
                    if (eventInfo != null && eventInfo.ContainsKey("iap_id"))
                    {
                        MLPInAppStoreItemData storeItem = (MLPInAppStoreItemData)MLPStoreManager.Instance.GetItem(eventInfo["iap_id"]);
                        currencyPrice =  storeItem.CurrencyPrice;
                        
                        int amountBuyed = 0;
                        bool isNumber = int.TryParse(storeItem.Currency, out amountBuyed);
                        if (!isNumber)
                            currencyName = storeItem.Currency;
                    }
                }
                AndroidKochavaController.Instance.SendPurchase(purchaseName,currencyPrice);
                #elif  UNITY_IOS && !UNITY_EDITOR
                #endif
            }
        }

        return true;
    }

	public override bool TrackInstall ()
	{
        if (IsEnabled)
        {
            #if   UNITY_ANDROID && !UNITY_EDITOR
            AndroidKochavaController.Instance.StartKochavaAttribute();
            #elif  UNITY_IOS && !UNITY_EDITOR
            _kochavaAttribute(true);
            #endif
        }
        
        return true;
	}

    public void TrackUninstallToken(string DeviceTokenConvert)
    {
        if (IsEnabled)
        {
            #if   UNITY_ANDROID && !UNITY_EDITOR
            #elif  UNITY_IOS && !UNITY_EDITOR
            __SetUninstallTokenFromUnity(DeviceTokenConvert);
            #endif
        }
    }

    public void TrackPlayerEngaged()
    {
        if (IsEnabled)
        {
            TrackEvent(MLPKochavaManager.KEY_EVENT_PLAYER_ENGAGED);
        }
    }
}

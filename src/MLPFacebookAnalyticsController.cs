using System.Collections.Generic;

#if UNITY_IPHONE && !UNITY_EDITOR
using Facebook.iOS;
#endif

using SimpleJSON;
using System;
using MyLittlePony;
using Facebook.Unity;

public class MLPFacebookAnalyticsController : MLPAnalyticsController
{
    public override void Init()
    {
    }

    public override bool TrackEvent(string eventName)
    {
        if (IsEnabled)
        {
#if UNITY_IPHONE && !UNITY_EDITOR
			FB.AppEvents.LogEvent(eventName);
#elif UNITY_ANDROID && !UNITY_EDITOR
			FB.LogAppEvent (eventName);
#endif
        }

        return true;
    }

    public override bool TrackEvent(string eventName, float eventValueToSum, Dictionary<string, object> eventParameters = null)
    {
        if (IsEnabled)
        {
#if UNITY_IPHONE && !UNITY_EDITOR
			FB.AppEvents.LogEvent(eventName, eventValueToSum, eventParameters);
#elif UNITY_ANDROID && !UNITY_EDITOR
			FB.LogAppEvent (eventName, eventValueToSum, eventParameters);
#endif
        }

        return true;
    }

	public void TrackTutorialEnd()
	{
		if (IsEnabled)
        {
            var param = new Dictionary<string, object> {
              {Facebook.Unity.AppEventParameterName.ContentID, "Tutorial" }
            };

#if UNITY_IPHONE && !UNITY_EDITOR
			FB.AppEvents.LogEvent(Facebook.Unity.AppEventName.ViewedContent, param);
#elif UNITY_ANDROID && !UNITY_EDITOR
			FB.LogAppEvent (Facebook.Unity.AppEventName.ViewedContent, param);
#endif
        }
	}
	public void TrackPlayerEngaged()
    {
		if (IsEnabled)
        {
            var param = new Dictionary<string, object> {
              {Facebook.Unity.AppEventParameterName.ContentID, "Engaged" }
            };

#if UNITY_IPHONE && !UNITY_EDITOR
			FB.AppEvents.LogEvent(Facebook.Unity.AppEventName.ViewedContent, param);
#elif UNITY_ANDROID && !UNITY_EDITOR
			FB.LogAppEvent (Facebook.Unity.AppEventName.ViewedContent, param);
#endif
        }
	}

    public void TrackLevelProgress(float levelId)
    {
        if(IsEnabled)
        {
#if UNITY_IPHONE && !UNITY_EDITOR
            FB.AppEvents.LogEvent(FBSDKAppEventName.achievedLevel, levelId);
#elif UNITY_ANDROID && !UNITY_EDITOR
            FB.LogAppEvent (FBSDKAppEventName.AchievedLevel, levelId);
#endif
        }
    }

	public override void LoadRemoteData (JSONNode jsonData)
	{
	}

	public override bool TrackEvent (string eventName, params string[] eventParameters)
	{
		return TrackEvent (eventName);
	}

	public override bool TrackEvent (string eventName, float eventValue, params string[] eventParameters)
	{
		return TrackEvent (eventName, eventValue);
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
		if (IsEnabled)
		{

		}

		return true;
	}

	public override bool TrackTransaction (string transactionName, MLPAnalyticsTransactionType transactionType, float totalSpent, string currencyCode)
	{
		if (IsEnabled)
		{
			if (transactionType == MLPAnalyticsTransactionType.Purchase && totalSpent >= 0)
			{
				Dictionary<string, object> var = new Dictionary<string, object>();

#if UNITY_IPHONE && !UNITY_EDITOR
				FB.AppEvents.LogEvent(FBSDKAppEventName.purchased, totalSpent, var);
#elif UNITY_ANDROID && !UNITY_EDITOR
                FB.LogPurchase (1f, "ARS");
#endif
			}
			else if (transactionType == MLPAnalyticsTransactionType.Show && totalSpent >= 0)
			{
			}
		}
		
		return true;
	}
	
	public override bool TrackBuy(string purchaseName, Dictionary<string, string> eventInfo, 
	                              bool fakePurchase = false, int LTV = 0, MLPAnalyticsManager.StoreTracker.PurchaseState state = MLPAnalyticsManager.StoreTracker.PurchaseState.NotVerified)
	{
		if (IsEnabled)
		{
            if(!fakePurchase)
            {
                string currencyName = "EUR";
                MLPInAppStoreItemData storeInApp = null;
                if (eventInfo != null && eventInfo.ContainsKey("iap_id"))
                {
                    MLPStoreItemData storeItem = MLPStoreManager.Instance.GetItem(eventInfo["iap_id"]);
                    if(storeItem.IsInAppItem())
                    {
                        storeInApp = (MLPInAppStoreItemData)storeItem;
                        int amountBuyed = 0;
						bool isNumber = Int32.TryParse(storeInApp.Currency, out amountBuyed);
                        if(!isNumber)
                        {
                            currencyName = storeInApp.Currency;
                        }
                    }

                }
                else
                    return true;
#if UNITY_IPHONE && !UNITY_EDITOR
                    FB.AppEvents.LogPurchase(storeInApp.CurrencyPrice, currencyName);
#elif UNITY_ANDROID && !UNITY_EDITOR
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["item_id"] = "Purchase"; // string that identifies the item
                parameters["currency"] = currencyName; // 3-character currency code. e.g. USD
                parameters["price"] = storeInApp.CurrencyPrice; // numeric value of item price
                FB.LogAppEvent ("item.purchased", storeInApp.CurrencyPrice, parameters);
#endif
            }
		}

		return true;
	}

	public override bool TrackInstall()
	{
		return true;
	}

}

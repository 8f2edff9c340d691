/*
 * Analytics controller that does not call an SDK. It turns screen views, store transactions, buys
 * and installs into query strings and passes each one to Initialize, which formats it with the
 * player's country, OS and age constants from MLPAnalyticsData. It always reports itself as
 * enabled. Its other tracking overrides do nothing and return true.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class MLPGoogleDFPController : MLPAnalyticsController
{

	/// <summary>
	/// Always true, so the manager's IsEnabled checks always include this controller.
	/// </summary>
	public override bool IsEnabled 
	{
		get
        {
			return true;
		}
	}

	public override void Init ()
	{
	}

	public override void LoadRemoteData (JSONNode jsonData)
	{
	}

	public override bool TrackEvent (string eventName)
	{
		return true;
	}

	public override bool TrackEvent (string eventName, params string[] eventParameters)
	{
		return true;
	}

	public override bool TrackEvent (string eventName, float eventValue, params string[] eventParameters)
	{
		return true;
	}

	public override bool TrackTimedEvent (string eventName)
	{
		return true;
	}

	public override bool TrackEndTimedEvent (string eventName)
	{
		return true;
	}

	public override bool TrackEndTimedEvent (string eventName, string parameter, string parameterValue)
	{
		return true;
	}

	public override bool TrackEndTimedEvent (string eventName, Dictionary<string, string> eventParameters)
	{
		return true;
	}

	public override bool TrackPageView (string screenName)
	{		
		string eventQuery = string.Format("current_screen={0}", screenName);

		Initialize("mylittlepony/games", eventQuery);

		return true;
	}

	public override bool TrackError (MLPAnalyticsErrorCategory category, string errorMessage)
	{

		return true;
	}

	public override bool TrackTransaction (string transactionName, MLPAnalyticsTransactionType transactionType, float totalSpent, string currencyCode)
	{
		if (IsEnabled) 
		{
			if (transactionType == MLPAnalyticsTransactionType.Purchase && totalSpent >= 0) 
			{
				// totalSpent is truncated to an int, so 12.9 becomes 12.
				string eventQuery = string.Format("device_id={0}&store_action=purchase&iap_id={1}&amount_of_coins={2}", AdvertisingIdentifier, transactionName, (int) totalSpent);
				
				Initialize("mylittlepony/store", eventQuery);
			}
			else if (transactionType == MLPAnalyticsTransactionType.Show && totalSpent >= 0) 
			{
				string eventQuery = string.Format("device_id={0}&store_action=show&iap_id={1}&amount_of_coins={2}", AdvertisingIdentifier, transactionName, (int) totalSpent);
				
				Initialize("mylittlepony/store", eventQuery);
			}
		}

		return true;
	}

	public override bool TrackBuy (string purchaseName, Dictionary<string, string> eventInfo = null, 
                                    bool fakePurchase = false, int LTV = 0, MLPAnalyticsManager.StoreTracker.PurchaseState state = MLPAnalyticsManager.StoreTracker.PurchaseState.NotVerified)
	{
		if (IsEnabled) 
		{
			// Both keys are required. TrackBuyLocalytics adds iap_id only for in-app items, so
			// virtual-coin purchases produce no query here.
			if (eventInfo != null && 
			    eventInfo.ContainsKey("iap_id") && 
			    eventInfo.ContainsKey("amount_of_coins"))
			{
				string iapId = eventInfo["iap_id"];
				string amountOfCoins = eventInfo["amount_of_coins"];

				string eventQuery = string.Format("device_id={0}&store_action=buy&iap_id={1}&amount_of_coins={2}", AdvertisingIdentifier, iapId, amountOfCoins);
				
				Initialize("mylittlepony/store", eventQuery);
			}
		}

        return true;
    }

	public override bool TrackInstall ()
	{
		if (IsEnabled) {
			string eventQuery = "user_action=install";		
			Initialize("mylittlepony/install", eventQuery);
		}

		return true;
	}

	/// <summary>
	/// Combines the base path, the query and the three static player values from MLPAnalyticsData
	/// into one URL string, stored in a local.
	/// </summary>
	private void Initialize (string baseUrl, string query)
	{		
		string urlString = string.Format("http://localhost/admin/?base_url={0}&{1}&country={2}&os={3}&user_age={4}", 
			baseUrl, 
			query,
			MLPAnalyticsData.PLAYER_COUNTRY,
			MLPAnalyticsData.PLAYER_OS,
			MLPAnalyticsData.PLAYER_USER_AGE);
	}
}

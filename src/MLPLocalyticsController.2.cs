/*
 * Analytics controller backed by the LocalyticsUnity SDK. Each override checks IsEnabled and then
 * maps the call onto Localytics tag, timed-event, screen or profile calls, and every override
 * returns true. The manager's static trackers reach it through GetController and mostly use the
 * dictionary overloads of TrackEvent and TrackBuy. Generic fan-out calls arrive through the
 * params-string overloads, which turn positional strings into attributes. TrackBuy also forwards
 * successful or restored real purchases to MLPFacebookController and uploads lifetime value.
 */
using System.Collections.Generic;

using LocalyticsUnity;
using SimpleJSON;

public class MLPLocalyticsController : MLPAnalyticsController 
{
	/// <summary>
	/// Placeholder key and value used when the params array is too short.
	/// </summary>
	private const string EVENT_AMMOUNT = "ammount";

    public override void Init()
    {
		// Runs from the manager's LoadControllers, whether or not this controller is enabled.
		LocalyticsAPI.Instance.CreateLocalyticsListener ();
    }

	public override void LoadRemoteData (JSONNode jsonData)
	{

	}

    public override bool TrackEvent(string eventName)
    {
        if (IsEnabled)
        {
            Localytics.TagEvent(eventName);
        }

        return true;
    }

    public override bool TrackEvent(string eventName, string eventParameter, string parameterValue)
    {
        if (IsEnabled)
        {
            Dictionary<string, string> eventInfo = new Dictionary<string, string>();
            eventInfo.Add(eventParameter, parameterValue);
            Localytics.TagEvent(eventName, eventInfo);
        }

        return true;
    }

    public override bool TrackEvent(string eventName, Dictionary<string, string> eventParameters)
    {
        if (IsEnabled)
        {
            Localytics.TagEvent(eventName, eventParameters);
        }

        return true;
    }

	public override bool TrackEvent (string eventName, params string[] eventParameters)
	{
		if (IsEnabled)
        {
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();

			// The first string becomes a key with the second as its value; a third string adds the
			// second as a key for the third. Example: ["Level","5","Win"] gives {Level:5, 5:Win}.
			// An empty array gives {ammount:ammount}. A third value equal to the placeholder is
			// dropped.
			string param1 = (eventParameters.Length >= 1 ? eventParameters[0] : EVENT_AMMOUNT);
			string param2 = (eventParameters.Length >= 2 ? eventParameters[1] : EVENT_AMMOUNT);
			string param3 = (eventParameters.Length >= 3 ? eventParameters[2] : EVENT_AMMOUNT);

			eventInfo.Add(param1, param2);
			if (param3 != EVENT_AMMOUNT)
            {
				eventInfo.Add(param2, param3);
			}

			Localytics.TagEvent(eventName, eventInfo);
		}

		return true;
	}

	public override bool TrackEvent (string eventName, float eventValue, params string[] eventParameters)
	{
		if (IsEnabled)
        {
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();

			// Only the first string is used, as the key for eventValue. With no strings the event
			// is tagged with an empty attribute set.
			if (eventParameters != null && eventParameters.Length > 0) 
			{
				string param1 = (eventParameters.Length >= 1 ? eventParameters[0] : EVENT_AMMOUNT);
				eventInfo.Add(param1, eventValue.ToString());
			}

			Localytics.TagEvent(eventName, eventInfo);
		}

		return true;
	}

    public override bool TrackTimedEvent(string eventName)
    {
        if (IsEnabled)
        {
            Localytics.TagTimedEvent(eventName);
        }

        return true;
    }

    public override bool TrackTimedEvent(string eventName, Dictionary<string, string> eventParameters)
    {
        if (IsEnabled)
        {
            Localytics.TagTimedEvent(eventName, eventParameters);
        }

        return true;
    }
    
	public override bool TrackEndTimedEvent (string eventName)
	{
		if (IsEnabled)
        {
			Localytics.CloseTimedEvent (eventName);
		}

		return true;
	}

	public override bool TrackEndTimedEvent (string eventName, string parameter, string parameterValue)
	{
		if (IsEnabled)
        {
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add(parameter, parameterValue);

			Localytics.CloseTimedEvent (eventName, dictionary);
		}

		return true;
	}

	public override bool TrackEndTimedEvent (string eventName, Dictionary<string, string> eventParameters)
	{
		if (IsEnabled)
        {
			Localytics.CloseTimedEvent (eventName, eventParameters);
		}

		return true;
	}

    public override bool TrackPageView(string screenName)
    {
        if (IsEnabled)
        {
            Localytics.TagScreen(screenName);
        }

		return true;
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
                Dictionary<string, string> eventInfo = new Dictionary<string, string>();
                eventInfo.Add("iap_id", transactionName);
                eventInfo.Add("amount_of_coins", totalSpent.ToString());

				Localytics.TagEvent("Purchased", eventInfo);
            }
            else if (transactionType == MLPAnalyticsTransactionType.Show && totalSpent >= 0)
			{
                Dictionary<string, string> eventInfo = new Dictionary<string, string>();
                eventInfo.Add("iap_id", transactionName);
                eventInfo.Add("amount_of_coins", totalSpent.ToString());

				Localytics.TagEvent("Showed", eventInfo);
			}
		}

		return true;
	}

	public override bool TrackBuy (string purchaseName, Dictionary<string, string> eventInfo = null, 
                                    bool fakePurchase = false, int LTV = 0, MLPAnalyticsManager.StoreTracker.PurchaseState state = MLPAnalyticsManager.StoreTracker.PurchaseState.NotVerified)
	{
		if (IsEnabled)
        {
			// Every purchase is tagged first, fake or real, and whatever its state.
			Localytics.TagEvent (purchaseName, eventInfo);

            if (!fakePurchase)
            {
                //FB 
                if(state == MLPAnalyticsManager.StoreTracker.PurchaseState.Success || state == MLPAnalyticsManager.StoreTracker.PurchaseState.Restored)
                {
                    string currencyName = "EUR";
                    if(eventInfo != null && eventInfo.ContainsKey("iap_id"))
                    {
                        MLPInAppStoreItemData storeItem = (MLPInAppStoreItemData)MLPStoreManager.Instance.GetItem(eventInfo["iap_id"]);
                        int amountBuyed = 0;
                        bool isNumber = int.TryParse(storeItem.Currency, out amountBuyed);
                        if (!isNumber)
                        {
                            currencyName = storeItem.Currency;
                        }

                        // FB
                        MLPFacebookController.Instance.TrackPurchase(storeItem.CurrencyPrice, currencyName);
                    }
                }
                else
                {
                    // Real purchases in any other state call SetCustomerUpdate instead.
                    Localytics.SetCustomerUpdate();
                }
            }

            // LTV is uploaded only when positive. TrackBuyLocalytics sets a value only for in-app
            // items.
            if (LTV > 0)
            {
                Localytics.UploadCustomerLifetimeValue(LTV);
            }
		}

        return true;
    }
    
	public override bool TrackInstall ()
	{
		if (IsEnabled) {
			string androidID = AdvertisingIdentifier;
			// The advertising identifier serves both as a Localytics identifier and as an
			// organisation-scope profile attribute, and the same is done for the player's user ID.
			LocalyticsUnity.Localytics.SetIdentifier ("AdvertisingIdentifier", androidID);

			int playerId = MLPPlayerManager.Instance.GetUserID ();
			LocalyticsUnity.Localytics.SetIdentifier ("CustomerId", playerId.ToString ());

			LocalyticsUnity.Localytics.SetProfileAttribute ("AdvertisingIdentifier", androidID, Localytics.ProfileScope.Organization);
			LocalyticsUnity.Localytics.SetProfileAttribute ("CustomerId", playerId.ToString (), Localytics.ProfileScope.Organization);
		}
		return true;
	}
}

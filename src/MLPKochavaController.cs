/*
 * Sends analytics events to Kochava as a name plus a JSON object of string parameters, for adult
 * players only. The dictionary TrackEvent overload is the only path here that fires anything, and
 * it adds the player's age to every event. The purchase, tutorial, age-gate and engagement helpers
 * build their parameters and call that overload. The tutorial and engagement helpers check
 * PlayerPrefs flags so they fire only until the flag is set.
 */
using UnityEngine;
using System.Collections.Generic;



public class MLPKochavaController : MLPAnalyticsController 
{

    #region Constants
    protected const string USER_DATE = "user_date";
    protected const string USER_AGE = "user_age";
    #endregion


    protected override void LoadData()
    {
    }

    /// <summary>
    /// Init only runs LoadData, which does nothing in this controller.
    /// </summary>
    public override void Init()
    {
        LoadData();
    }

    #region Methods
    public override void TrackInstall()
    {
        
    }

    public override void LoadRemoteData(SimpleJSON.JSONNode jsonData) 
    {
        
    }

    public override void TrackEvent(string eventName, float eventValue, params string[] eventParameters)
    {
        
    }

    public override void TrackEvent(string eventName, params string[] eventParameters)
    {
        
    }

    /// <summary>
    /// Null parameters become an empty dictionary so user_age is still added, while a caller's
    /// dictionary is modified in place. For under-age players the method does nothing, so nothing
    /// is sent and the dictionary is left untouched.
    /// </summary>
    public void TrackEvent(string eventName, Dictionary<string, string> eventParameters)
    {
        if (Singleton<MLPAgeGateManager>.Instance.GetIsAdult())
        {
            string json = string.Empty;
            if (eventParameters == null)
            {
                eventParameters = new Dictionary<string, string>();
            }

            AddDefaultParameters(eventParameters);

            if (eventParameters != null)
            {
                json = JsonFx.Json.JsonWriter.Serialize(eventParameters);
            }
            Debug.Log("[MLPKochavaController] Tracking: " + eventName);
            Kochava.FireEvent(eventName, json);
        }
    }

    /// <summary>
    /// Sends IAP_SUCCESS with the store item's price string, unchanged, as "sum". An empty item ID
    /// or an item the store manager does not return sends nothing.
    /// </summary>
    public void TrackBuyEvent(string itemID, StoreTransactionData transactionData)
    {
        string eventName = "IAP_SUCCESS";
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        MLPStoreItemData item = null;

        if (!string.IsNullOrEmpty(itemID))
        {
            item = Singleton<MLPStoreManager>.Instance.GetItem(itemID);
        }
        

        if (item != null)
        {
            string priceTest = item.Price.Replace(".", string.Empty);
            Debug.Log("[KOCHAVA BUY ITEM] price " + priceTest);
            eventParameters.Add("sum", item.Price);
            TrackEvent(eventName, eventParameters);
        }
    }


    public void TrackTutorialComplete()
    {
        // Fires TUTORIAL_COMPLETE only while the flag is 0 and sets the flag afterwards. The flag
        // is set even when TrackEvent skips an under-age player, so the event is not sent later.
        if (PlayerPrefs.GetInt("TutorialComplete", 0) == 0)
        {
            string eventName = "TUTORIAL_COMPLETE";
            TrackEvent(eventName, (Dictionary<string, string>)null);
            PlayerPrefs.SetInt("TutorialComplete", 1);
        }
    }

    /// <summary>
    /// Sends is_underage as "True" or "False" via bool.ToString. Because TrackEvent requires an
    /// adult player, this event only goes out when the gate reports adult.
    /// </summary>
    public void TrackAgeGateComplete(bool isUnderAge)
    {
        string eventName = "AGE_GATE_COMPLETED";
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("is_underage", isUnderAge.ToString());
        TrackEvent(eventName, eventParameters);
    }

     public void TrackPlayerEngaged()
    {
        if(PlayerPrefs.GetInt("UserEngaged", 0) == 0)
        {
            string eventName = "PLAYER_ENGAGED";
            TrackEvent(eventName, (Dictionary<string, string>)null);
            PlayerPrefs.SetInt("UserEngaged", 1);
        }
        
    }

    /// <summary>
    /// Sets user_age on the given dictionary and replaces any value a caller put there.
    /// </summary>
    public virtual void AddDefaultParameters(Dictionary<string, string> eventParemeters)
    {
        if (eventParemeters == null)
        {
            eventParemeters = new Dictionary<string, string>();
        }

        eventParemeters[USER_AGE] = GetUserAge();
    }
    #endregion


}

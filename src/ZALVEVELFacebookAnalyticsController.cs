/*
 * Sends analytics to Facebook, and only for users the age-gate manager reports as adults.
 * Subscribing to the social manager's network-initialized event lets the app be activated once the
 * Facebook network is up, and OnDestroy removes that subscription. Named events go through the
 * dictionary TrackEvent, which adds the user-age parameter. Purchases go through LogPurchase
 * instead, and the string-array TrackEvent overloads send nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLPFacebookAnalyticsController : MLPAnalyticsController
{	
	
	protected const string USER_DATE = "user_date";
	protected const string USER_AGE = "user_age";
	#region Init

	public MLPFacebookAnalyticsController() { }
	
	/// <summary>
	/// Calls Awake directly, so the network subscription also exists when the controller is set up
	/// through Init.
	/// </summary>
	public override void Init()
	{
		base.Init();
		Awake ();
	}

	protected override void Awake()
	{
		base.Awake();
		MLPSocialManager.OnNetworkInitialized += HandleOnNetworkInitialized;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		MLPSocialManager.OnNetworkInitialized -= HandleOnNetworkInitialized;
	}

	protected override void LoadData()
	{
		IsEnabled = true;
	}

	public override void LoadRemoteData (SimpleJSON.JSONNode jsonData)
	{

	}
	

	/// <summary>
	/// Does nothing until the SDK is initialized; an exception from ActivateApp is logged, not
	/// rethrown.
	/// </summary>
	public override void TrackInstall()
	{
        if (Facebook.Unity.FB.IsInitialized)
        {
            try
            {
                Facebook.Unity.FB.ActivateApp();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
	}
	#endregion

	#region Events
	public override void TrackEvent (string eventName, params string[] eventParameters)
	{
	}

	
	
	public override void TrackEvent (string eventName, float eventValue, params string[] eventParameters)
	{
	}

	/// <summary>
	/// Events from non-adults are dropped silently. Every logged event carries the value 1, and a
	/// null dictionary is replaced so the age parameter can still be added.
	/// </summary>
	public void TrackEvent (string eventName, Dictionary<string,object> eventParameters)
	{
		if (Singleton<MLPAgeGateManager>.Instance.GetIsAdult())
		{
			if (eventParameters == null) 
			{
				eventParameters = new Dictionary<string, object>();
			}
			
			AddDefaultParameters(eventParameters);
			
			Debug.Log("[MLPFacebookAnalyticsManager] Tracking: " + eventName);
			Facebook.Unity.FB.LogAppEvent(eventName, 1f, eventParameters);

		}

	}
	
	/// <summary>
	/// A missing or empty item id, or an unknown one, logs nothing. The dot-stripped price is only
	/// written to the debug log; "sum" holds the raw price string, and the purchase amount comes
	/// from ParsePrice with an empty currency.
	/// </summary>
	public void TrackBuyEvent (string itemID, StoreTransactionData transactionData)
	{
		string eventString = "IAP_SUCCESS";
		Dictionary<string, object> param = new Dictionary<string, object>();
		MLPStoreItemData storeItem = null;
		if (!string.IsNullOrEmpty(itemID)) {
			storeItem = Singleton<MLPStoreManager>.Instance.GetItem(itemID);
		}
		if (storeItem != null) {
			string price = storeItem.Price.Replace(".", string.Empty);
			
			Debug.Log("[FACEBOOK BUY ITEM] price " + price);
			param.Add("sum", storeItem.Price);

			if (Singleton<MLPAgeGateManager>.Instance.GetIsAdult())
			{
				AddDefaultParameters(param);

				Debug.Log("[MLPFacebookAnalyticsManager] Tracking: " + eventString);
				Facebook.Unity.FB.LogPurchase(MLPStoreItemData.ParsePrice(storeItem.Price), string.Empty, param);
			}
		}

	}

	public void TrackTutorialComplete()
	{
		// The flag is set even when TrackEvent skips a non-adult, so this event is attempted at
		// most once per install.
		if (PlayerPrefs.GetInt("TutorialComplete", 0) == 0) {
			string eventString = "TUTORIAL_COMPLETE";
			
			TrackEvent(eventString, (Dictionary<string,object>)null);
			
			PlayerPrefs.SetInt("TutorialComplete", 1);
		}
	}

	public void TrackAgeGateComplete(bool isUnderAge)
	{
		string eventString = "AGE_GATE_COMPLETED";
		Dictionary<string, object> param = new Dictionary<string, object>();
		
		param.Add("is_underage", isUnderAge.ToString());
		TrackEvent(eventString, param);
	}

	public void TrackPlayerEngaged()
	{
		if (PlayerPrefs.GetInt("UserEngaged", 0) == 0) {
			string eventString = "PLAYER_ENGAGED";
			TrackEvent(eventString, (Dictionary<string,object>)null);
			PlayerPrefs.SetInt("UserEngaged", 1);
		}
	}
	
	#endregion
	
	/// <summary>
	/// Each caller in this class passes a non-null dictionary, so the age entry is written into the
	/// caller's own dictionary.
	/// </summary>
	public virtual void AddDefaultParameters (Dictionary<string, object> eventParemeters)
	{
		eventParemeters = eventParemeters ?? new Dictionary<string, object>();
		eventParemeters[USER_AGE] = GetUserAge();
	}
	
	protected void HandleOnNetworkInitialized (MLPSocialNetwork network)
	{
		if (network == MLPSocialNetwork.Facebook)
		{
			TrackInstall();
		}
	}
}

/*
 * Feeds events, purchases and screen views to Localytics and uploads after each one. Init first
 * reapplies the activity's theme through the Android bridge. LoadData then turns off SDK logging,
 * registers for analytics and messaging events, and opens a session. The dictionary TrackEvent and
 * TrackBuy both stamp user_age into the parameters. The string-based overrides send nothing, and
 * the private Localytics_ handlers only log.
 */
using UnityEngine;
using System.Collections.Generic;
using LocalyticsUnity;



public class MLPLocalyticsController : MLPAnalyticsController 
{

    #region Constants

    protected const string USER_DATE = "user_date";
    protected const string USER_AGE = "user_age";
    #endregion

    #region Methods
    /// <summary>
    /// AndroidStartUp runs before LoadData, so the theme is restored before the SDK session is
    /// opened.
    /// </summary>
    public override void Init()
    {
        AndroidStartUp();
        LoadData();

    }

    /// <summary>
    /// Each registration sits in its own try block. A failure in one still lets the other run and
    /// the session open, and the exception is only logged.
    /// </summary>
    protected override void LoadData()
    {
        
        Debug.Log("Enabling LOCALYTICS");
        IsEnabled = true;

        Localytics.LoggingEnabled = false;
        try
        {
           Localytics.RegisterForAnalyticsEvents();
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }

        try
        {
            Localytics.RegisterForMessagingEvents();
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }

        Localytics.SessionTimeoutInterval = 15;
        Localytics.OpenSession();
        Localytics.Upload();
    }

    public override void LoadRemoteData(SimpleJSON.JSONNode jsonData) 
    {
        
    }

    public override void TrackInstall()
    {
        
    }

    public override void TrackEvent(string eventName, params string[] eventParameters)
    {
        
    }

    /// <summary>
    /// Adds user_age to the caller's dictionary in place, then tags the event with a customer value
    /// of 0 and uploads at once.
    /// </summary>
    public void TrackEvent(string eventName, Dictionary<string,string> eventParameters)
    {
        AddDefaultParameters(eventParameters);

        Debug.Log("[LOCALYTICS_CONTROLLER] Track event: " + eventName + " - Paramenters: " + MiniJsonExtensions.toJson(eventParameters));
        Localytics.TagEvent(eventName, eventParameters, 0L);
        Localytics.Upload();
    }

    /// <summary>
    /// Only a purchase that is not fake and is in the Success state adds ltv as customer value;
    /// fake or unverified purchases are still tagged, but with 0. For example, an ltv of 499 goes
    /// through ToString and long.Parse and becomes 499L.
    /// </summary>
    public void TrackBuy(string eventName, Dictionary<string, string> eventParameters, bool isFake = false, int ltv = 0, MLPAnalyticsManager.StoreTracker.PurchaseState state = MLPAnalyticsManager.StoreTracker.PurchaseState.NotVerified)
    {
        AddDefaultParameters(eventParameters);

        Debug.Log("[LOCALYTICS_CONTROLLER] Track buy: " + eventName + " - Paramenters: " + MiniJsonExtensions.toJson(eventParameters) + " - Fake: " + isFake +  " - ltv: " + ltv + " - state: " + state);
        if ( !isFake && state == MLPAnalyticsManager.StoreTracker.PurchaseState.Success)
        {
            Localytics.TagEvent(eventName, eventParameters, long.Parse(ltv.ToString()));
        }
        else
        {
            Localytics.TagEvent(eventName, eventParameters, 0L);
        }

        Localytics.Upload();
    }

    /// <summary>
    /// Tags the screen and uploads immediately, with no default parameters added.
    /// </summary>
    public void TrackScreen(string screenID)
    {
        Debug.Log("[LOCALYTICS_CONTROLLER] Track screen: " + screenID);
        Localytics.TagScreen(screenID);
        Localytics.Upload();
    }

    public override void TrackEvent(string eventName, float eventValue, params string[] eventParameters)
    {
       
    }

    /// <summary>
    /// Works like the Kochava version: it sets user_age on the given dictionary and replaces any
    /// previous value.
    /// </summary>
    public virtual void AddDefaultParameters(Dictionary<string, string> eventParemeters)
    {
        if (eventParemeters == null)
        {
            eventParemeters = new Dictionary<string, string>();
        }

        eventParemeters[USER_AGE] = GetUserAge();
    }

    /// <summary>
    /// Looks up the UnityThemeSelector style in the app's package resources and applies it to the
    /// current activity. Android's getIdentifier returns 0 when no such style exists, and that 0 is
    /// passed to setTheme as it is.
    /// </summary>
    public static void AndroidStartUp()
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject resources = activityContext.Call<AndroidJavaObject>("getResources");
        int styleID = resources.Call<int>("getIdentifier", "UnityThemeSelector", "style", "com.velvevan.mylittleponypuzzleadventure");
        Debug.Log("[Localytics] Restoring correct theme: " + styleID + ". QX providing solutions xD");
        activityContext.Call("setTheme", styleID);
    }



    /// <summary>
    /// These SDK callbacks only write their arguments to the log.
    /// </summary>
    private void Localytics_OnLocalyticsDidTagEvent(string eventName, Dictionary<string, string> attributes, long customerValueIncrease)
    {
        Debug.Log("Did tag event: name: " + eventName + " attributes.Count: " + attributes.Count + " customerValueIncrease: " + customerValueIncrease);
    }

    private void Localytics_OnLocalyticsSessionWillClose()
    {
        Debug.Log("Session will close");
    }

    private void Localytics_OnLocalyticsSessionDidOpen(bool isFirst, bool isUpgrade, bool isResume)
    {
        Debug.Log("Session did open: isFirst: " + isFirst + " isUpgrade: " + isUpgrade + " isResume: " + isResume);
    }

    private void Localytics_OnLocalyticsSessionWillOpen(bool isFirst, bool isUpgrade, bool isResume)
    {
        Debug.Log("Session will open: isFirst: " + isFirst + " isUpgrade: " + isUpgrade + " isResume: " + isResume);
    }

    private void Localytics_OnLocalyticsDidDismissInAppMessage()
    {
        Debug.Log("DidDismissInAppMessage");
    }

    private void Localytics_OnLocalyticsDidDisplayInAppMessage()
    {
        Debug.Log("DidDisplayInAppMessage");
    }

    private void Localytics_OnLocalyticsWillDismissInAppMessage()
    {
        Debug.Log("WillDismissInAppMessage");
    }

    private void Localytics_OnLocalyticsWillDisplayInAppMessage()
    {
        Debug.Log("WillDisplayInAppMessage");
    }

    #endregion
}

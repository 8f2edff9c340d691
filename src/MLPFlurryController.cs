using UnityEngine;

public class MLPFlurryController : MLPAnalyticsController
{
	private const string IOS_ID			= "FLURRY_IOS_API_KEY";
	private const string ANDROID_ID		= "FLURRY_ANDROID_API_KEY";
	
	public MLPFlurryController(){}

	protected override void LoadData()
	{
		IsEnabled = true;
		Analytics.FlurryAndroid.SetLogEnabled(true);
		Analytics.FlurryIOS.SetDebugLogEnabled(true);
		Analytics.Flurry.Instance.StartSession(IOS_ID, ANDROID_ID);
	}

	public override void LoadRemoteData (SimpleJSON.JSONNode jsonData) {

	}
	
	public override void TrackInstall()
	{

	}
	
	public override void TrackEvent (string eventName, params string[] eventParameters)
	{
	}
	
	public override void TrackEvent (string eventName, float eventValue, params string[] eventParameters)
	{
	}

	protected string GetEventString(string eventName, string[] eventParameters)
	{
		string eventString = eventName;
		if (eventName != null && eventParameters != null && eventParameters.Length > 0)
		{
			for(int i = 0; i < eventParameters.Length; i++)
			{
				eventString += ":" + eventParameters[i];
			}
		}
		return eventString;
	}
}

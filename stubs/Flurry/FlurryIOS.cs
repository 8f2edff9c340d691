// Stand-in for the Flurry analytics SDK (Analytics): the iOS settings, logged.
namespace Analytics
{
	public static class FlurryIOS
	{
		public static void SetDebugLogEnabled(bool enabled)
		{
			UnityEngine.Debug.Log("[Flurry] SetDebugLogEnabled " + enabled);
		}
	}
}

// Stand-in for the Flurry analytics SDK (Analytics): the Android settings, logged.
namespace Analytics
{
	public static class FlurryAndroid
	{
		public static void SetLogEnabled(bool enabled)
		{
			UnityEngine.Debug.Log("[Flurry] SetLogEnabled " + enabled);
		}
	}
}

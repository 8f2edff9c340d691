// Stand-in for the Flurry analytics SDK (Analytics): each call is logged.
namespace Analytics
{
	public class Flurry
	{
		private static Flurry instance;

		public static Flurry Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Flurry();
				}
				return instance;
			}
		}

		public void StartSession(string iOSApiKey, string androidApiKey)
		{
			UnityEngine.Debug.Log("[Flurry] StartSession " + iOSApiKey + " " + androidApiKey);
		}
	}
}

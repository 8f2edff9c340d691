// Stand-in for the Facebook SDK (Facebook.Unity): there is no Facebook here, so sign-in and Graph calls fail; app events are logged.
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	/// <summary>
	/// Init succeeds at once; a sign-in answers the error "offline" and nobody is ever signed in;
	/// a Graph API call answers the error "offline".
	/// </summary>
	public static class FB
	{
		public const string OfflineError = "offline";

		private static bool initialized;

		public static bool IsInitialized
		{
			get { return initialized; }
		}

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			Log("Init");
			initialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
			Log("ActivateApp");
		}

		public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			Log("LogAppEvent " + logEvent + " " + valueToSum + " " + Json.Serialize(parameters));
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
		{
			Log("LogPurchase " + logPurchase + " " + currency + " " + Json.Serialize(parameters));
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Log("LogInWithReadPermissions: " + OfflineError);
			if (callback != null)
			{
				callback(new FacebookResult(OfflineError));
			}
		}

		public static void LogOut()
		{
			Log("LogOut");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Log("API " + method + " " + query + ": " + OfflineError);
			if (callback != null)
			{
				callback(new FacebookResult(OfflineError));
			}
		}

		private static void Log(string message)
		{
			UnityEngine.Debug.Log("[FB] " + message);
		}
	}
}

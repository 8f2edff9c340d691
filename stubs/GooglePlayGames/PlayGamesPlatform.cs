// Stand-in for Google Play Games services (GooglePlayGames): sign-in is not available here, so it always fails.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform instance;

		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Log("InitializeInstance");
		}

		public static PlayGamesPlatform Activate()
		{
			Log("Activate");
			return Instance;
		}

		public PlayGamesLocalUser localUser
		{
			get { return user; }
		}

		/// <summary>Sign-in fails at once: the callback gets false.</summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			Log("Authenticate (silent: " + silent + "): sign-in not available");
			user.authenticated = false;
			if (callback != null)
			{
				callback(false);
			}
		}

		public bool IsAuthenticated()
		{
			return user.authenticated;
		}

		public void SignOut()
		{
			Log("SignOut");
			user.authenticated = false;
		}

		private static void Log(string message)
		{
			if (DebugLogEnabled)
			{
				UnityEngine.Debug.Log("[PlayGamesPlatform] " + message);
			}
		}
	}
}

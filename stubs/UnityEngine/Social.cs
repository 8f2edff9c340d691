// Stand-in for Unity's engine (UnityEngine): the social platform (Game Center...). Reports and the platform screens go to
// the active platform (Google Play Games once activated); with none, sign-in and reports fail through their callbacks,
// loads answer empty lists, the platform screens are only logged.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static readonly ILocalUser s_LocalUser = new LocalUser();

		/// <summary>The platform that reports and screens go to; none until one activates itself.</summary>
		internal static ISocialPlatform Active;

		public static ILocalUser localUser
		{
			get { return s_LocalUser; }
		}

		public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
		{
			if (Active != null)
			{
				Active.ReportProgress(achievementID, progress, callback);
				return;
			}
			Debug.Log("Social: ReportProgress " + achievementID + " " + progress + " fails, not signed in");
			if (callback != null)
			{
				callback(false);
			}
		}

		public static void ReportScore(long score, string board, System.Action<bool> callback)
		{
			if (Active != null)
			{
				Active.ReportScore(score, board, callback);
				return;
			}
			Debug.Log("Social: ReportScore " + score + " on " + board + " fails, not signed in");
			if (callback != null)
			{
				callback(false);
			}
		}

		public static void LoadAchievementDescriptions(System.Action<IAchievementDescription[]> callback)
		{
			if (callback != null)
			{
				callback(new IAchievementDescription[0]);
			}
		}

		public static void LoadAchievements(System.Action<IAchievement[]> callback)
		{
			if (callback != null)
			{
				callback(new IAchievement[0]);
			}
		}

		public static ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		public static void ShowAchievementsUI()
		{
			if (Active != null)
			{
				Active.ShowAchievementsUI();
				return;
			}
			Debug.Log("Social: ShowAchievementsUI");
		}

		public static void ShowLeaderboardUI()
		{
			if (Active != null)
			{
				Active.ShowLeaderboardUI();
				return;
			}
			Debug.Log("Social: ShowLeaderboardUI");
		}
	}
}

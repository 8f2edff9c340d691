// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): a social platform that UnityEngine.Social hands its calls to
// once one is active (Google Play Games activates itself).
namespace UnityEngine.SocialPlatforms
{
	internal interface ISocialPlatform
	{
		void ReportProgress(string achievementID, double progress, System.Action<bool> callback);
		void ReportScore(long score, string board, System.Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

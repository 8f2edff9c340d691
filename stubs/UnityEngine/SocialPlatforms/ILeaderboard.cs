// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): a leaderboard whose scores can be loaded.
namespace UnityEngine.SocialPlatforms
{
	public interface ILeaderboard
	{
		string id { get; set; }
		void LoadScores(System.Action<bool> callback);
		IScore[] scores { get; }
	}
}

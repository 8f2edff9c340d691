// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): one score on a leaderboard.
namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
	}
}

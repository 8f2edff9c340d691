// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): a player's progress on an achievement.
namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
	}
}

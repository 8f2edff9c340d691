// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): a player on a social platform.
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
	}
}

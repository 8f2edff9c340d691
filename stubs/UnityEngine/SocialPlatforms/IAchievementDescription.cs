// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): what an achievement is.
namespace UnityEngine.SocialPlatforms
{
	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		string unachievedDescription { get; }
	}
}

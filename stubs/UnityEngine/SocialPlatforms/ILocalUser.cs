// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): the player signed in on this device.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser : IUserProfile
	{
		void Authenticate(System.Action<bool> callback);
		bool authenticated { get; }
	}
}

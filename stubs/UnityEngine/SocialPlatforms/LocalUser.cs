// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): the local player when no platform account is available; sign-in fails.
namespace UnityEngine.SocialPlatforms
{
	public class LocalUser : ILocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(System.Action<bool> callback)
		{
			Debug.Log("Social: no platform account on this device, sign-in fails");
			if (callback != null)
			{
				callback(false);
			}
		}
	}
}

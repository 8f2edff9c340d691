// Stand-in for the Facebook SDK (Facebook.Unity): the signed-in user's token; null while nobody is signed in.
namespace Facebook.Unity
{
	public class AccessToken
	{
		internal AccessToken(string userId)
		{
			UserId = userId;
		}

		/// <summary>Set by a sign-in, cleared by LogOut.</summary>
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }
	}
}

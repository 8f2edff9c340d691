// Stand-in for the Facebook SDK (Facebook.Unity): the signed-in user's token; there is none here.
namespace Facebook.Unity
{
	public class AccessToken
	{
		/// <summary>Always null: nobody is signed in.</summary>
		public static AccessToken CurrentAccessToken
		{
			get { return null; }
		}

		public string UserId { get; private set; }
	}
}

// Stand-in for Google Play Games services (GooglePlayGames): the signed-in player, signed in by PlayGamesPlatform.Authenticate.
namespace GooglePlayGames
{
	public class PlayGamesLocalUser
	{
		public bool authenticated { get; internal set; }
	}
}

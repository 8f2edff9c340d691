// Stand-in for Google Play Games services (GooglePlayGames): the signed-in player, never signed in here.
namespace GooglePlayGames
{
	public class PlayGamesLocalUser
	{
		public bool authenticated { get; internal set; }
	}
}

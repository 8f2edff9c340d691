using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Social: a Facebook connect through the stand-in, which has no account; an achievement reached on the map; Google Play.
/// </summary>
public class SocialTests
{
	[Fact]
	public void AFacebookConnectEndsInTheFailurePopupAndAnAchievementUnlocksOnce()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Start();
			run.Send("wait 30;click SelectAge;click 30;click Accept;wait 20");
			Assert.Contains("popup ConnectFacebookFailed", HostRun.LastScreen(run.Send("click FacebookButton;wait 2;click Connect;wait 2;screen")));

			string taps = run.Send("click Close;wait 2;tap Map_FX_TrixieCart;wait 3;tap Map_FX_TrixieCart;wait 3");
			Assert.Equal(1, Regex.Matches(taps, "Unlocking Achievement: trixie_cart").Count);
		}
	}

	[Fact]
	public void AGooglePlaySignInShowsItsButtonsAndAnAchievementReachedStaysUnlockedOnItsServer()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Start(true);
			string offline = run.Send("wait 30;click SelectAge;click 30;click Accept;wait 20;click LeaderboardButton");
			Assert.Contains("Sign-in failed", offline);
			Assert.Contains("no button or toggle named LeaderboardButton", offline);
			run.Stop();

			string folder = run.MapGooglePlay();
			run.Start(true);
			string signedIn = run.Send("wait 30;click GooglePlayButton;wait 2;click LeaderboardButton;tap Map_FX_TrixieCart;wait 3;tap Map_FX_TrixieCart;wait 3");
			Assert.Contains("Google Play leaderboards\n  leaderboard_adventure: no scores", signedIn);
			Assert.Single(Regex.Matches(signedIn, "ReportProgress trixie_cart 100"));
			run.Stop();

			Assert.Contains("\"trixie_cart\": 100", File.ReadAllText(Path.Combine(folder, "achievements.json")));
			Assert.Contains("Google Play achievements\n  trixie_cart: unlocked", run.Play("wait 30;click AchievementsButton", true));
		}
	}
}

using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Social: a Facebook connect through the stand-in, without an account and with a copy of the sample one (its friends, their
/// scores and the requests); an achievement reached on the map; Google Play.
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
			run.Send(HostRun.TO_THE_MAP);
			Assert.Contains("popup ConnectFacebookFailed", HostRun.LastScreen(run.Send("click FacebookButton;wait 2;click Connect;wait 2;screen")));

			string taps = run.Send("click Close;wait 2;tap Map_FX_TrixieCart;wait 3;tap Map_FX_TrixieCart;wait 3");
			Assert.Single(Regex.Matches(taps, "Unlocking Achievement: trixie_cart"));
		}
	}

	[Fact]
	public void AGooglePlaySignInShowsItsButtonsAndAnAchievementReachedStaysUnlockedOnItsServer()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Start(true);
			string offline = run.Send(HostRun.TO_THE_MAP + ";click LeaderboardButton");
			Assert.Contains("Sign-in failed", offline);
			Assert.Contains("no button or toggle named LeaderboardButton", offline);
			run.Stop();

			string folder = run.MapServer("googleplay.example", "googleplay");
			run.Start(true);
			string signedIn = run.Send("wait 30;click GooglePlayButton;wait 2;click LeaderboardButton;tap Map_FX_TrixieCart;wait 3;tap Map_FX_TrixieCart;wait 3");
			Assert.Contains("Google Play leaderboards\n  leaderboard_adventure: no scores", signedIn);
			Assert.Single(Regex.Matches(signedIn, "ReportProgress trixie_cart 100"));
			run.Stop();

			Assert.Contains("\"trixie_cart\": 100", File.ReadAllText(Path.Combine(folder, "achievements.json")));
			Assert.Contains("Google Play achievements\n  trixie_cart: unlocked", run.Play("wait 30;click AchievementsButton", true));
		}
	}

	[Fact]
	public void AFacebookConnectBringsTheRequestsAndAsksFriendsForLivesUntilTheDisconnect()
	{
		using (HostRun run = new HostRun())
		{
			string folder = run.MapServer("facebook.example", "facebookgraph");
			run.Play("wait 10");
			run.Start();
			run.Send(HostRun.TO_THE_MAP);
			Assert.Contains("popup ConnectFacebookSuccess", HostRun.LastScreen(run.Send("click FacebookButton;wait 2;click Connect;wait 3;screen")));

			run.Send("click Continue;wait 10;click LivesButton;wait 2;click Ask;wait 3;click Send;wait 3");
			Assert.Equal(new[] { "AskForLives" }, RequestTypes(folder, "2001"));
			Assert.Equal(new[] { "AskForLives" }, RequestTypes(folder, "2002"));

			string inbox = HostRun.LastScreen(run.Send("click FacebookButton;wait 2;screen"));
			Assert.Contains("popup Inbox", inbox);
			Assert.Contains("Name: Anna", inbox);
			Assert.Contains("Name: Ben", inbox);
			run.Send("click AcceptAll;wait 3");
			Assert.Empty(RequestTypes(folder, "me"));
			Assert.Equal(new[] { "AskForLives", "LifeReceived" }, RequestTypes(folder, "2002"));

			Assert.Contains("popup DisconnectionSure", HostRun.LastScreen(run.Send("click SettingsButton;wait 2;click Settings;wait 2;click UI_SettingsPopUp(Clone)/FacebookButton;wait 2;screen")));
			Assert.Contains("popup FacebookDisconnected", HostRun.LastScreen(run.Send("click Disconnect;wait 3;screen")));
			string map = HostRun.LastScreen(run.Send("click Close;wait 10;click VerticalMapButton;wait 3;screen"));
			Assert.Contains("livesText: 5\n", map);
			Assert.Contains("level 3: locked\n", map);
			Assert.Contains("popup ConnectFacebook\n", HostRun.LastScreen(run.Send("click Close;wait 2;click FacebookButton;wait 2;screen")));
		}
	}

	[Fact]
	public void FriendsScoresShowOnTheRetryPopupThePassedFriendAndTheBeatenOneFollowAWinOnceAndFriendsShowOnTheMap()
	{
		using (HostRun run = new HostRun())
		{
			string folder = run.MapServer("facebook.example", "facebookgraph");
			run.Play("wait 10");
			run.Start();
			run.Send(HostRun.TO_THE_MAP + ";click FacebookButton;wait 2;click Connect;wait 3;click Continue;wait 10;tap MapBase_1;wait 2;click Play;wait 15");
			Assert.Contains("popup GameOver", run.PlayToTheEnd("PWY", false));
			string retry = HostRun.LastScreen(run.Send("click Exit;wait 3;screen"));
			Assert.Contains("popup RetryLevelPortrait", retry);
			Assert.Matches("Name: Anna\n +Score: 60.000\n.*\n +Name: Ben\n +Score: 50.000\n", retry);

			run.Send("click Retry;wait 3;click Play;wait 15");
			Assert.Contains("popup LevelCompletePortrait", run.PlayToTheEnd("B", true));
			string passed = HostRun.LastScreen(run.Send("click Continue;wait 15;screen"));
			Assert.Contains("popup PassFriend", passed);
			Assert.Contains("FriendShortName: Ben", passed);
			Assert.Contains("I completed level 1 with", File.ReadAllText(Path.Combine(folder, "me", "feed.json")));
			Assert.DoesNotContain("popup", HostRun.LastScreen(run.Send("click Close;wait 3;screen")));
			string map = run.Send("click VerticalMapButton;wait 3;screen");
			Assert.Contains("level 1: done, friend Ben\n", map);
			Assert.Contains("level 3: locked, friend Anna\n", map);
			Assert.Equal("1", (string)JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "me.json")))["progress"]["levels"][0]["id"]);
			run.Stop();

			string anna = Path.Combine(folder, "2001.json");
			File.WriteAllText(anna, File.ReadAllText(anna).Replace("\"score\": 60000", "\"score\": 1500"));
			run.Start();
			run.Send("wait 30;tap MapBase_1;wait 2;click Play;wait 15");
			Assert.Contains("popup LevelCompletePortrait", run.PlayToTheEnd("B", true));
			string beaten = run.Send("click Continue;wait 15;screen;click Close;wait 3;screen");
			Assert.Contains("You beat <Color=#ffff00ff>Anna</Color> in level 1!", beaten);
			Assert.Single(Regex.Matches(beaten, "popup BeatFriend"));
		}
	}

	[Fact]
	public void SettingsInviteOpensWithAllFriendsChosenAndSendsEachOneRequest()
	{
		using (HostRun run = new HostRun())
		{
			string folder = run.MapServer("facebook.example", "facebookgraph");
			run.Play("wait 10");
			run.Start();
			string invite = HostRun.LastScreen(run.Send(HostRun.TO_THE_MAP + ";click FacebookButton;wait 2;click Connect;wait 3;click Continue;wait 10;click SettingsButton;wait 2;click InviteFriends;wait 3;screen"));
			Assert.Contains("popup InviteFriends\n  Selector: on\n  Name: Anna\n  Selector: on\n  Name: Ben\n  SelectAll: on\n", invite);
			run.Send("click Invite;wait 3");
			foreach (string friend in new[] { "2001", "2002" })
			{
				JsonArray requests = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, friend, "apprequests.json")))["data"].AsArray();
				Assert.Equal("Come and play My Little Pony with me!", (string)Assert.Single(requests)["message"]);
			}
		}
	}

	/// <summary>
	/// The types of the requests a user of the Facebook folder has received.
	/// </summary>
	static string[] RequestTypes(string folder, string user)
	{
		JsonNode requests = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, user, "apprequests.json")));
		return requests["data"].AsArray().Select(request => (string)request["data"]["type"]).ToArray();
	}
}

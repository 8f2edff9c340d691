using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Level end: a won level's stars and the next level open on the map; a lost one's continues and lives.
/// </summary>
public class LevelEndTests
{
	[Fact]
	public void WinningLevelOneShowsItsStarsAndOpensLevelTwoForGood()
	{
		using (HostRun run = new HostRun())
		{
			run.Start();
			run.Send("wait 10;click Continue;click Continue");
			string end = run.PlayToTheEnd("BY", true);
			Assert.Contains("popup LevelCompletePortrait", end);
			Assert.Matches("Stars: [1-3] of 3", end);
			// Level 1's star scores are 2000, 6000 and 12000.
			int score = int.Parse(Regex.Match(end, "Score: ([0-9]+)").Groups[1].Value);
			Assert.Contains("Stars: " + ((score > 2000 ? 1 : 0) + (score > 6000 ? 1 : 0) + (score > 12000 ? 1 : 0)) + " of 3", end);

			string map = HostRun.LastScreen(run.Send("click Close;wait 2;click SelectAge;click 30;click Accept;wait 8;screen"));
			Assert.StartsWith("scene 1", map);
			Assert.Contains("MapBase_2: open", map);
			Assert.Contains("popup Profile", HostRun.LastScreen(run.Send("click ProfileButton;wait 2;screen")));
			run.Stop();

			map = HostRun.LastScreen(run.Play("wait 30;screen"));
			Assert.Matches("MapBase_1: done [1-3] stars", map);
			Assert.Contains("MapBase_2: open", map);
		}
	}

	[Fact]
	public void LosingOffersAFreeContinueThenOneForCoinsBothGivingMoves()
	{
		using (HostRun run = new HostRun())
		{
			run.Start();
			run.Send("wait 10;click Continue;click Continue");
			string lost = run.PlayToTheEnd("PWY", false);
			Assert.Contains("popup GameOver", lost);
			Assert.Contains("Label: Free", lost);
			Assert.Contains("Moves: 5\n", HostRun.LastScreen(run.Send("click FreeContinue;wait 3;screen")));

			lost = run.PlayToTheEnd("PWY", false);
			Assert.Contains("popup GameOver", lost);
			Assert.Contains("Price: 9", lost);
			Assert.Contains("Moves: 5\n", HostRun.LastScreen(run.Send("click Continue;wait 3;screen")));
			Assert.Contains("money\\u0022:\\u002211\\u0022", run.SavedPrefs());
		}
	}

	[Fact]
	public void DecliningAContinueCostsALifeWithNoneLeftTheLevelWontStartUntilTheNextIsBack()
	{
		using (HostRun run = new HostRun())
		{
			run.Start();
			run.Send("wait 10;click Continue;click Continue");
			Assert.Contains("popup GameOver", run.PlayToTheEnd("PWY", false));
			string exit = run.Send("click Exit;wait 3;screen");
			Assert.Contains("popup RetryLevelPortrait", HostRun.LastScreen(exit));
			// The level's end is logged with the moves it used and had left.
			Assert.Contains("End_level - Paramenters: {\"Level\":\"1\",\"Moves_used\":\"20\",\"Starting_moves\":\"20\",\"Moves_left\":\"0\"", exit);
			Assert.Contains("livesText: 4\n", HostRun.LastScreen(run.Send("click Close;wait 10;screen")));
			run.Stop();

			run.SavePrefs(run.SavedPrefs().Replace("lives\\u0022:\\u00224", "lives\\u0022:\\u00220"));
			string refused = HostRun.LastScreen(run.Play("wait 10;click SelectAge;click 30;click Accept;wait 10;tap MapBase_1;wait 2;click Play;wait 2;screen"));
			Assert.Contains("popup LivesPopUp", refused);
			Assert.Contains("LivesCount: 0", refused);
			Assert.Matches("NextLifeIn: (29|30):[0-9][0-9]", refused);

			string prefs = run.SavedPrefs();
			Match next = Regex.Match(prefs, "\"pref_nextlifetimestamp\": \"([^\"]*)\"");
			// The next life was due in 30 minutes: now 46 minutes past, that one and the one 30 minutes after it are back.
			DateTime back = DateTime.Parse(next.Groups[1].Value, CultureInfo.InvariantCulture).AddMinutes(-76);
			run.SavePrefs(prefs.Replace(next.Groups[1].Value, back.ToString(CultureInfo.InvariantCulture)));
			run.Start();
			string map = HostRun.LastScreen(run.Send("wait 10;screen"));
			Assert.Contains("livesText: 2\n", map);
			Assert.Matches("TimerText: 1[34]:[0-9][0-9]\n", map);

			// A refill bought with coins shows on the map at once.
			string refilled = HostRun.LastScreen(run.Send("click LivesButton;wait 2;click Refill;wait 2;screen"));
			Assert.Contains("livesText: 5\n", refilled);
			Assert.Contains("TimerText: Full\n", refilled);
		}
	}
}

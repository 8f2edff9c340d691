using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Infinite (Discord) mode: started from the map, the boss, boards won one after another with the score kept, the end.
/// </summary>
public class InfiniteModeTests
{
	[Fact]
	public void ARunKeepsItsScoreFromBoardToBoardAndSavesTheBestAtTheEnd()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Play(HostRun.TO_THE_MAP);
			// Discord mode shows once level 7 is done, its challenge once level 8 is done (the starter pack is offered until then).
			run.LevelsDone(7);
			string window = HostRun.LastScreen(run.Play("wait 30;click InfiniteMode;wait 2;screen"));
			Assert.Contains("popup DiscordModePortrait", window);
			Assert.Contains("ButtonText: Continue", window);
			Assert.DoesNotContain("StarterPackText", window);

			run.LevelsDone(8);
			run.Start();
			string board = HostRun.LastScreen(run.Send("wait 30;click InfiniteMode;wait 2;click ChallengeButton;wait 15;screen"));
			Assert.StartsWith("scene 3", board);
			Assert.Contains("Boss attacks in: 3 of 3 matches", board);

			string end = run.PlayToTheEnd("BPWY", true);
			Assert.Contains("popup LevelCompletePortrait", end);
			string score = Regex.Match(end, "Score: ([0-9]+)").Groups[1].Value;
			string next = HostRun.LastScreen(run.Send("click Continue;wait 15;screen"));
			Assert.StartsWith("scene 3", next);
			Assert.Contains("ScoreText: " + score + "\n", next);

			Assert.Contains("popup GameOverInfiniteMode", run.PlayToTheEnd("BPWY", false));
			string over = HostRun.LastScreen(run.Send("click Exit;wait 3;screen"));
			string best = Regex.Match(over, "Score: ([0-9]+)").Groups[1].Value;
			Assert.Contains("pref_score_infinite_mode\\u0022:\\u0022" + best + "\\u0022", run.SavedPrefs());
		}
	}

	[Fact]
	public void APlayerOnFacebookGoesOnToTheNextBoardWithoutSharing()
	{
		using (HostRun run = new HostRun())
		{
			string folder = run.MapServer("facebook.example", "facebookgraph");
			run.Play("wait 10");
			run.Play(HostRun.TO_THE_MAP);
			run.LevelsDone(8);
			run.Start();
			run.Send("wait 30;click FacebookButton;wait 2;click Connect;wait 3;click Continue;wait 10;click InfiniteMode;wait 2;click ChallengeButton;wait 15");
			Assert.Contains("Label: Continue", run.PlayToTheEnd("BPWY", true));
			Assert.StartsWith("scene 3", HostRun.LastScreen(run.Send("click Continue;wait 15;screen")));
			Assert.False(File.Exists(Path.Combine(folder, "me", "feed.json")));
		}
	}
}

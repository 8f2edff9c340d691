using Xunit;

/// <summary>
/// The map: level selection from its bases, locked bases, the vertical map's zones.
/// </summary>
public class MapTests
{
	[Fact]
	public void TappingAnOpenBaseShowsItsGoalsAndPlayStartsItALockedBaseDoesNothing()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Start();
			string map = HostRun.LastScreen(run.Send("wait 10;click SelectAge;click 30;click Accept;wait 10;tap MapBase_3;wait 2;screen"));
			Assert.StartsWith("scene 1", map);
			Assert.Contains("MapBase_3: locked", map);
			Assert.Matches("Avatar: (?!none)[A-Z]", map);
			Assert.DoesNotContain("popup", map);
			Assert.Contains("StarterPackText: ", map);

			string info = HostRun.LastScreen(run.Send("tap MapBase_1;wait 2;screen"));
			Assert.Contains("popup LevelInfoPortrait", info);
			Assert.Contains("Title: Level 1", info);
			Assert.Contains("Count: 20", info);

			string zones = HostRun.LastScreen(run.Send("click Close;wait 2;click VerticalMapButton;wait 2;screen"));
			Assert.Contains("popup VerticalMap", zones);
			Assert.Contains("Ponyville", zones);
			Assert.Contains("level 10: locked", zones);

			string level = HostRun.LastScreen(run.Send("click Close;wait 2;tap MapBase_1;wait 2;click Play;wait 15;screen"));
			Assert.StartsWith("scene 2", level);
			Assert.Contains("Goal: 20\n", level);
		}
	}

	[Fact]
	public void WinningLevelTwoTellsLevelThreesStoryBubbleByBubbleThenOffersItOnMapAndVerticalMap()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Play(HostRun.TO_THE_MAP);
			run.LevelsDone(1);
			run.Start();
			run.Send("wait 30;tap MapBase_2;wait 2;click Play;wait 15");
			if (run.PlayToTheEnd("PY", true).Contains("popup GameOver"))
			{
				run.Send("click FreeContinue;wait 3");
				Assert.Contains("popup LevelCompletePortrait", run.PlayToTheEnd("PY", true));
			}

			// With sound on, each bubble keeps its time (level 3's voices are not there).
			Assert.Contains("popup FillTextBubble", HostRun.LastScreen(run.Send("click Continue;wait 4;screen")));
			string info = HostRun.LastScreen(run.Send("wait 10;screen"));
			Assert.Contains("Title: Level 3", info);
			Assert.Contains("MapBase_3: open, mark", info);

			// Level 3 is Ponyville's last: its base shows it open with the player's avatar.
			string zones = HostRun.LastScreen(run.Send("click VerticalMapButton;wait 2;screen"));
			Assert.Contains("level 2: done\n  level 3: open, avatar\n", zones);
		}
	}
}

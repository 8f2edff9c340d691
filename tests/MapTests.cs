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

			string info = HostRun.LastScreen(run.Send("tap MapBase_1;wait 2;screen"));
			Assert.Contains("popup LevelInfoPortrait", info);
			Assert.Contains("Title: Level 1", info);
			Assert.Contains("Count: 20", info);

			string zones = HostRun.LastScreen(run.Send("click Close;wait 2;click VerticalMapButton;wait 2;screen"));
			Assert.Contains("popup VerticalMap", zones);
			Assert.Contains("Ponyville", zones);

			string level = HostRun.LastScreen(run.Send("click Close;wait 2;tap MapBase_1;wait 2;click Play;wait 15;screen"));
			Assert.StartsWith("scene 2", level);
			Assert.Contains("Goal: 20\n", level);
		}
	}
}

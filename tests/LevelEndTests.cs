using Xunit;

/// <summary>
/// Level end: a won level's stars and the next level open on the map; a lost one's continues and lives.
/// </summary>
public class LevelEndTests
{
	/// <summary>
	/// Plays level 1 from its start, touching the biggest group of those letters, until its end popup.
	/// </summary>
	static string PlayToTheEnd(HostRun run, string letters)
	{
		string screen = HostRun.LastScreen(run.Send("screen"));
		for (int move = 0; move < 40 && screen.Contains("\nboard\n") && !screen.Contains("popup GameOver") && !screen.Contains("popup LevelComplete"); move++)
		{
			Board board = new Board(screen);
			string touch = board.Touch(letters);
			screen = HostRun.LastScreen(run.Send((touch == null ? board.Touch("BPWY") : touch) + ";wait 2;screen"));
		}
		return HostRun.LastScreen(run.Send("wait 6;screen"));
	}

	[Fact]
	public void WinningLevelOneShowsItsStarsAndOpensLevelTwoForGood()
	{
		using (HostRun run = new HostRun())
		{
			run.Start();
			run.Send("wait 10;click Continue;click Continue");
			string end = PlayToTheEnd(run, "B");
			Assert.Contains("popup LevelCompletePortrait", end);
			Assert.Matches("Stars: [1-3] of 3", end);
			Assert.Matches("Score: [1-9][0-9]*", end);

			string map = HostRun.LastScreen(run.Send("click Continue;wait 2;click SelectAge;click 30;click Accept;wait 8;screen"));
			Assert.StartsWith("scene 1", map);
			Assert.Contains("MapBase_2: open", map);
			run.Stop();

			map = HostRun.LastScreen(run.Play("wait 30;screen"));
			Assert.Matches("MapBase_1: done [1-3] stars", map);
			Assert.Contains("MapBase_2: open", map);
		}
	}
}

using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Play a level: level 1 from the start, its board, touches on its tiles and its goal, moves and score.
/// </summary>
public class LevelTests
{
	[Fact]
	public void TouchingAGroupClearsItAndCountsAMoveALoneTileDoesNot()
	{
		using (HostRun run = new HostRun())
		{
			run.Start();
			string level = HostRun.LastScreen(run.Send("wait 10;click Continue;click Continue;screen"));
			Assert.StartsWith("scene 2", level);
			Assert.Contains("Goal: 20\n", level);
			Assert.Contains("Moves: 20\n", level);
			Assert.Contains("StarBar: 0% full", level);
			Board board = new Board(level);
			Assert.Equal(8, board.Rows);

			int[] lone = board.FindLone("BPWY");
			string after = HostRun.LastScreen(run.Send("swipe " + lone[0] + " " + lone[1] + " up;wait 3;screen"));
			Assert.Contains("Moves: 20\n", after);
			Assert.Contains("StarBar: 0% full", after);

			after = HostRun.LastScreen(run.Send(board.Touch("BPWY", true) + ";wait 3;screen"));
			Assert.Contains("Moves: 19\n", after);
			Assert.DoesNotContain("StarBar: 0% full", after);
		}
	}

	[Fact]
	public void PauseStopsTheClockAndTheBoardOfATimedLevelUntilResume()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			// Level 3 is timed: the first two levels done, as a player who got there.
			run.LevelsDone(2);
			run.Start();
			string level = HostRun.LastScreen(run.Send("wait 10;click SelectAge;click 30;click Accept;wait 10;tap MapBase_3;wait 2;click Play;wait 15;screen"));
			string time = Regex.Match(level, "Time: [0-9:]+\n").Value;
			Assert.NotEqual("", time);

			string paused = HostRun.LastScreen(run.Send("click Pause;wait 70;" + new Board(level).Touch("BPWY", true) + ";wait 2;screen"));
			Assert.Contains("popup Pause\n", paused);
			Assert.Contains(time, paused);
			Assert.Equal(level.Substring(level.IndexOf("\nboard\n")), paused.Substring(paused.IndexOf("\nboard\n")));

			string resumed = HostRun.LastScreen(run.Send("click Resume;wait 5;screen"));
			Assert.DoesNotContain("popup", resumed);
			Assert.DoesNotContain(time, resumed);
			Assert.Matches("Time: 00:[0-9][0-9]\n", resumed);
		}
	}
}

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
}

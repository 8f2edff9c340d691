using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Play a level: level 1 from the start, its board, a touch on a group of tiles and its goal, moves and score.
/// </summary>
public class LevelTests
{
	[Fact]
	public void TouchingAGroupClearsItAndCountsAMove()
	{
		string level;
		using (HostRun run = new HostRun())
		{
			level = HostRun.LastScreen(run.Play("wait 6;screen"));
		}
		// The same first run again, touching a tile of a group of the board it showed.
		using (HostRun run = new HostRun())
		{
			Assert.Contains("Goal: 20\n", level);
			Assert.Contains("Moves: 20\n", level);
			Assert.Contains("StarBar: 0% full", level);
			string[] board = Regex.Match(level, "board\n((  \\S+\n)+)").Groups[1].Value.Replace(" ", "").Trim().Split('\n');
			Assert.Equal(8, board.Length);

			int row = 0, col = 0;
			while (!HasPair(board, row, col))
			{
				col = (col + 1) % board[0].Length;
				row += col == 0 ? 1 : 0;
			}
			string after = HostRun.LastScreen(run.Play("wait 6;swipe " + row + " " + col + " up;screen"));
			Assert.Contains("Moves: 19", after);
			Assert.DoesNotContain("StarBar: 0% full", after);
		}
	}

	static bool HasPair(string[] board, int row, int col)
	{
		char tile = board[row][col];
		return (col + 1 < board[row].Length && board[row][col + 1] == tile) || (row + 1 < board.Length && board[row + 1][col] == tile);
	}
}

using Xunit;

/// <summary>
/// Power-ups in a level and boosters chosen before it, with the saved inventory.
/// </summary>
public class PowerUpTests
{
	static string SavedCount(string id, int count)
	{
		return id + "\\u0022,\\u0022type\\u0022:\\u00221\\u0022,\\u0022count\\u0022:\\u0022" + count + "\\u0022";
	}

	[Fact]
	public void ARowPowerUpClearsWithoutAMoveAndItsSavedCountDrops()
	{
		using (HostRun run = new HostRun())
		{
			run.Start();
			string used = HostRun.LastScreen(run.Send("wait 10;click Continue;click Continue;click powerup_row;tap [2,2];wait 2;screen"));
			Assert.Contains("powerup_row: 2\n", used);
			Assert.Contains("Moves: 20\n", used);
			Assert.DoesNotContain("StarBar: 0% full", used);
			Assert.Contains(SavedCount("powerup_row", 2), run.SavedPrefs());
		}
	}

	[Fact]
	public void ChosenBoostersAreOnTheBoardAtTheStartAndLeaveTheInventory()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Start();
			string info = HostRun.LastScreen(run.Send("wait 10;click SelectAge;click 30;click Accept;wait 10;tap MapBase_1;wait 2;click booster_box;click booster_changecolor;screen"));
			Assert.Contains("booster_line: booster_line_normal\n  CountText: 3\n  booster_box: booster_box_selected\n  CountText: 3\n  booster_changecolor: booster_changecolor_selected\n", info);
			string level = HostRun.LastScreen(run.Send("click Play;wait 15;screen"));
			Assert.StartsWith("scene 2", level);
			Assert.Contains("*", level.Substring(level.IndexOf("\nboard\n")));
			Assert.Contains(SavedCount("booster_box", 2).Replace("type\\u0022:\\u00221", "type\\u0022:\\u00220"), run.SavedPrefs());

			// The change-colour booster (the store gives it blue) clears itself and every blue tile: the goal of level 1.
			string board = level.Substring(level.IndexOf("\nboard\n"));
			int blues = board.Split('B').Length - 1;
			int[] booster = new Board(level).FindLone("@");
			string after = HostRun.LastScreen(run.Send("swipe " + booster[0] + " " + booster[1] + " up;wait 3;screen"));
			Assert.Contains("Goal: " + (20 - blues - 1) + "\n", after);
		}
	}
}

using Xunit;

/// <summary>
/// The start: splash, config, managers, then level 1 on the first run, the legal advice popup and the map later.
/// </summary>
public class StartTests
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FirstRunPlaysLevelOneThenTheLegalAdviceLeadsToTheMap(bool online)
	{
		using (HostRun run = new HostRun())
		{
			Assert.StartsWith("scene 2", HostRun.LastScreen(run.Play("wait 30;screen", online)));

			string legal = run.Play("wait 30;screen;click Accept;click 30;click Accept;wait 20;screen", online);
			Assert.Contains("\nscene 0\npopup LegalAdvice\n", legal);
			string map = HostRun.LastScreen(legal);
			Assert.StartsWith("scene 1", map);
			Assert.Matches("livesText: [0-9]+", map);
			Assert.Matches("coinsText: [0-9]+", map);

			Assert.StartsWith("scene 1", HostRun.LastScreen(run.Play("wait 30;screen", online)));
		}
	}
}

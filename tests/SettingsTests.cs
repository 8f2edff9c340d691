using Xunit;

/// <summary>
/// Settings, the age gate and child mode, the profile, the level 1 tutorial and the analytics of a level.
/// </summary>
public class SettingsTests
{
	[Fact]
	public void TheTutorialShowsItsStepsOnceAndTheLevelIsLoggedToAnalytics()
	{
		using (HostRun run = new HostRun())
		{
			run.Start();
			string level = run.Send("wait 10;screen");
			Assert.Contains("TagEvent Start_level", level);
			Assert.Contains("Message: Tap two or more touching tiles", HostRun.LastScreen(level));
			Assert.Contains("Message: Clear the goals", HostRun.LastScreen(run.Send("click Continue;screen")));
			Board board = new Board(HostRun.LastScreen(run.Send("click Continue;screen")));
			string after = HostRun.LastScreen(run.Send(board.Touch("BPWY", true) + ";wait 3;screen"));
			Assert.DoesNotContain("Message:", after);
		}
	}

	[Fact]
	public void AChildsAgeHidesTheSocialButtonsMusicOffIsKeptAndTheProfileShowsTheInventory()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Start();
			string map = run.Send("wait 10;click SelectAge;click 10;click Accept;wait 10;click FacebookButton");
			Assert.Contains("no button or toggle named FacebookButton", map);

			string profile = HostRun.LastScreen(run.Send("click ProfileButton;wait 2;screen"));
			Assert.Contains("powerup_single count: 3", profile);
			Assert.Contains("booster_line count: 3", HostRun.LastScreen(run.Send("click BoosterTab;screen")));

			string settings = HostRun.LastScreen(run.Send("click Close;wait 2;click SettingsButton;wait 2;click Music;screen"));
			Assert.Contains("Music: off", settings);
			Assert.Contains("ChildMode: on", HostRun.LastScreen(run.Send("click Settings;wait 2;screen")));

			// Child mode off forgets the age: settings' and the map's Facebook buttons and the lives popup's ask show the age gate.
			Assert.Contains("popup AgeGate", HostRun.LastScreen(run.Send("click ChildMode;click UI_SettingsPopUp(Clone)/FacebookButton;wait 2;screen")));
			Assert.Contains("popup AgeGate", HostRun.LastScreen(run.Send("click Close;wait 2;click FacebookButton;wait 2;screen")));
			string adult = HostRun.LastScreen(run.Send("click Close;wait 2;click LivesButton;wait 2;click Ask;wait 2;click SelectAge;click 30;click Accept;wait 2;screen"));
			Assert.Contains("popup ConnectFacebook", adult);
			run.Stop();

			Assert.Contains("Music: off", HostRun.LastScreen(run.Play("wait 30;click SettingsButton;wait 2;screen")));
		}
	}
}

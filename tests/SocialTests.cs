using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Social: a Facebook connect through the stand-in, which has no account; an achievement reached on the map.
/// </summary>
public class SocialTests
{
	[Fact]
	public void AFacebookConnectEndsInTheFailurePopupAndAnAchievementUnlocksOnce()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Start();
			run.Send("wait 30;click SelectAge;click 30;click Accept;wait 20");
			Assert.Contains("popup ConnectFacebookFailed", HostRun.LastScreen(run.Send("click FacebookButton;wait 2;click Connect;wait 2;screen")));

			string taps = run.Send("click Close;wait 2;tap Map_FX_TrixieCart;wait 3;tap Map_FX_TrixieCart;wait 3");
			Assert.Equal(1, Regex.Matches(taps, "Unlocking Achievement: trixie_cart").Count);
		}
	}
}

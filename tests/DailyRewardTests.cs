using System;
using System.Globalization;
using Xunit;

/// <summary>
/// The daily reward spinner: once a day, its prize saved, doubled by a watched video.
/// </summary>
public class DailyRewardTests
{
	const string SPIN = "click SpinnerButton;wait 2;click ClaimReward;wait 3;screen";

	[Fact]
	public void TheSpinnerSpinsOnceADayAndAWatchedVideoDoublesThePrize()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10", true);
			run.Play(HostRun.TO_THE_MAP, true);
			// The spinner is offered from level 5 on: the first five levels done, as a player who got there.
			run.LevelsDone(5);

			run.Start(true);
			string spin = HostRun.LastScreen(run.Send("wait 30;" + SPIN));
			Assert.Contains("popup SpinnerDailyReward", spin);
			Assert.Contains("RewardCountText: 10\n", spin);
			Assert.Contains("RewardCountText: 20\n", HostRun.LastScreen(run.Send("click WatchVideo;wait 2;screen")));
			run.Send("click ClaimReward;wait 2");
			Assert.Contains("money\\u0022:\\u002240\\u0022", run.SavedPrefs());
			string again = HostRun.LastScreen(run.Send("click SpinnerButton;wait 2;screen"));
			Assert.Contains("NotAvailableText: Come back tomorrow", again);
			run.Stop();

			run.EditSavedString("pref_last_reward_time", delegate(string time)
			{
				return DateTime.Parse(time, CultureInfo.InvariantCulture).AddDays(-1).ToString(CultureInfo.InvariantCulture);
			});
			run.Start(true);
			// The next day's prize is drawn at random: any prize is offered again.
			Assert.Contains("RewardCountText: ", HostRun.LastScreen(run.Send("wait 30;" + SPIN)));
		}
	}

	[Fact]
	public void NoAdIsRequestedBeforeTheAgeGateIsPassed()
	{
		using (HostRun run = new HostRun())
		{
			Assert.DoesNotContain("LoadAd", run.Play("wait 30", true) + run.Play("wait 30", true));
		}
	}
}

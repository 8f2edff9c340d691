using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The store: items bought with coins, the coin store, coin packs through the billing stand-in, restore.
/// </summary>
public class StoreTests
{
	[Fact]
	public void CoinsBuyItemsUntilTooFewLeadToTheCoinStoreWhereAnUnpaidPackChangesNothing()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Start();
			run.Send(HostRun.TO_THE_MAP + ";click ProfileButton");
			string bought = HostRun.LastScreen(run.Send("click powerup_destroycolor;click Buy;wait 2;screen"));
			Assert.Contains("powerup_destroycolor count: 4", bought);
			Assert.Contains("MoreLivesPrice: 2.99\n", bought);
			run.Send("click powerup_destroycolor;click Buy;wait 2;click powerup_destroycolor;click Buy;wait 2");

			string store = HostRun.LastScreen(run.Send("click powerup_destroycolor;wait 2;screen;click Buy;wait 2;screen"));
			Assert.Contains("popup BuyCoinsPortrait", store);
			Assert.Contains("Coins: 2\n", store);
			Assert.Contains("Price: 4.99\n", store);

			string unpaid = run.Send("click Coins_Pack_02;wait 2;screen");
			Assert.Contains("not paid", unpaid);
			Assert.Contains("Coins: 2\n", HostRun.LastScreen(unpaid));
			run.Stop();

			string saved = HostRun.LastScreen(run.Play("wait 30;click ProfileButton;wait 2;screen"));
			Assert.Contains("coinsText: 2\n", saved);
			Assert.Contains("powerup_destroycolor count: 6", saved);
		}
	}

	[Fact]
	public void ABoosterWithNoneLeftIsBoughtFromTheLevelInfoPopupUntilTooFewCoinsLeadToTheCoinStore()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			SpendChangeColorBoosters(run, "20");
			run.Start();
			string offer = HostRun.LastScreen(run.Send(HostRun.TO_THE_MAP + ";tap MapBase_1;wait 2;click booster_changecolor;wait 2;screen"));
			Assert.Contains("popup BuyItem\n  Title: Color\n", offer);
			Assert.Contains("Price: 5\n", offer);
			string bought = HostRun.LastScreen(run.Send("click Buy;wait 3;screen"));
			Assert.Contains("popup LevelInfoPortrait", bought);
			Assert.Contains("booster_changecolor: booster_changecolor_normal\n  CountText: 1\n", bought);
			Assert.Contains("coinsText: 15\n", bought);
			run.Stop();

			SpendChangeColorBoosters(run, "2");
			Assert.Contains("popup BuyCoinsPortrait", HostRun.LastScreen(run.Play("wait 30;tap MapBase_1;wait 2;click booster_changecolor;wait 2;click Buy;wait 2;screen")));

			// A player who has used up every item saves none: the one bought next counts all the same.
			SpendChangeColorBoosters(run, "20");
			run.EditSavedString("MLPPLAYER_DATA_PREF", delegate(string data)
			{
				return Regex.Replace(data, ",\"items\":\\[[^\\]]*\\]", "");
			});
			Assert.Contains("booster_changecolor: booster_changecolor_normal\n  CountText: 1\n", HostRun.LastScreen(run.Play("wait 30;tap MapBase_1;wait 2;click booster_changecolor;wait 2;click Buy;wait 3;screen")));
		}
	}

	[Fact]
	public void TheCoinStoreListsItsPacksOnAPhoneSetToAnotherLanguage()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			run.Language = "fr_FR.UTF-8";
			string store = HostRun.LastScreen(run.Play(HostRun.TO_THE_MAP + ";click StoreButton;wait 2;screen"));
			Assert.Contains("popup BuyCoinsPortrait", store);
			Assert.Contains("Price: 0.99\n", store);
			Assert.Contains("Price: 4.99\n", store);
		}
	}

	/// <summary>
	/// Saves no change-colour booster left and these coins.
	/// </summary>
	static void SpendChangeColorBoosters(HostRun run, string coins)
	{
		run.LevelsDone(0);
		run.EditSavedString("MLPPLAYER_DATA_PREF", delegate(string data)
		{
			return Regex.Replace(Regex.Replace(data, "\"money\":\"[0-9]+\"", "\"money\":\"" + coins + "\""), "(booster_changecolor\",\"type\":\"0\",\"count\":\")[0-9]+", "${1}0");
		});
	}

	[Fact]
	public void APaidCoinPackIsCreditedOnceAndRestoreEndsWithItsMessage()
	{
		using (HostRun run = new HostRun())
		{
			run.Play("wait 10");
			// The second run in this process, so that the test's own call can set the billing stand-in to pay.
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", run.DataFolder);
			Prime31.GoogleIAB.PayForTests = true;
			StringWriter output = new StringWriter();
			try
			{
				Program.Start();
				foreach (string command in (HostRun.TO_THE_MAP + ";click StoreButton;wait 2;click Coins_Pack_02;wait 3;screen").Split(';'))
				{
					Program.Execute(command, output);
				}
			}
			finally
			{
				Prime31.GoogleIAB.PayForTests = false;
				UnityEngine.Player.Reset();
			}
			Assert.Contains("coinsText: 140\n", HostRun.LastScreen(output.ToString()));

			Assert.Contains("coinsText: 140\n", HostRun.LastScreen(run.Play("wait 30;screen")));
			string restored = HostRun.LastScreen(run.Play("wait 30;click SettingsButton;wait 2;click Settings;wait 2;click RestorePurchases;wait 2;screen"));
			Assert.Contains("popup Message", restored);
			Assert.Contains("Your purchases have been restored.", restored);
		}
	}
}

// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the rewarded video, which loads and plays to its end at once.
using System;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// LoadAd loads at once (OnAdLoaded on the next frame); Show plays the whole video
	/// (OnAdOpening, OnAdStarted, OnAdRewarded on the next frame; OnAdClosed once the player closes it, CloseDelay seconds later).
	/// </summary>
	public class RewardBasedVideoAd
	{
		public const string RewardType = "reward";
		public const double RewardAmount = 1;

		/// <summary>Seconds from the reward until the player closes the ad.</summary>
		public const float CloseDelay = 1f;

		private static RewardBasedVideoAd instance;

		private string adUnitId;
		private bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RewardBasedVideoAd();
				}
				return instance;
			}
		}

		private RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			UnityEngine.Debug.Log("[RewardBasedVideoAd] LoadAd " + adUnitId);
			this.adUnitId = adUnitId;
			loaded = true;
			AdEvents.Post(delegate
			{
				if (OnAdLoaded != null)
				{
					OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			UnityEngine.Debug.Log("[RewardBasedVideoAd] Show " + adUnitId);
			loaded = false;
			AdEvents.Post(delegate
			{
				if (OnAdOpening != null)
				{
					OnAdOpening(this, EventArgs.Empty);
				}
				if (OnAdStarted != null)
				{
					OnAdStarted(this, EventArgs.Empty);
				}
				if (OnAdRewarded != null)
				{
					Reward reward = new Reward();
					reward.Type = RewardType;
					reward.Amount = RewardAmount;
					OnAdRewarded(this, reward);
				}
			});
			AdEvents.PostAfter(CloseDelay, delegate
			{
				if (OnAdClosed != null)
				{
					OnAdClosed(this, EventArgs.Empty);
				}
			});
		}
	}
}

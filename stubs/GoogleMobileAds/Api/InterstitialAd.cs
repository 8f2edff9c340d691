// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a full-screen ad that loads and plays at once.
using System;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// LoadAd loads at once (OnAdLoaded on the next frame); Show opens and closes the ad (OnAdOpening, OnAdClosed on the next frame).
	/// </summary>
	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			UnityEngine.Debug.Log("[InterstitialAd] LoadAd " + adUnitId);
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
			UnityEngine.Debug.Log("[InterstitialAd] Show " + adUnitId);
			loaded = false;
			AdEvents.Post(delegate
			{
				if (OnAdOpening != null)
				{
					OnAdOpening(this, EventArgs.Empty);
				}
				if (OnAdClosed != null)
				{
					OnAdClosed(this, EventArgs.Empty);
				}
			});
		}
	}
}

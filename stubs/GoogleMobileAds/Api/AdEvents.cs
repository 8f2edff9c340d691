// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): raises ad events on the main loop, one frame after the call, as the SDK does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	internal class AdEvents : MonoBehaviour
	{
		private static AdEvents executor;
		private static readonly List<Action> pending = new List<Action>();

		/// <summary>Runs the action at the next frame's Update.</summary>
		public static void Post(Action action)
		{
			if (executor == null)
			{
				// what was left for an executor that has been destroyed belongs to a world that is gone
				pending.Clear();
				GameObject go = new GameObject("GoogleMobileAdsEvents");
				DontDestroyOnLoad(go);
				executor = go.AddComponent<AdEvents>();
			}
			pending.Add(action);
		}

		/// <summary>Runs the action at the first frame's Update once the given (unscaled) seconds have gone, as when the player closes an ad.</summary>
		public static void PostAfter(float seconds, Action action)
		{
			float due = Time.unscaledTime + seconds;
			Action waiting = null;
			waiting = delegate
			{
				if (Time.unscaledTime < due)
				{
					pending.Add(waiting);
				}
				else
				{
					action();
				}
			};
			Post(waiting);
		}

		void Update()
		{
			if (pending.Count == 0)
			{
				return;
			}
			Action[] actions = pending.ToArray();
			pending.Clear();
			foreach (Action action in actions)
			{
				action();
			}
		}
	}
}

// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an ad request and its builder.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private readonly Dictionary<string, string> extras;

		private AdRequest(Dictionary<string, string> extras)
		{
			this.extras = extras;
		}

		/// <summary>The targeting values added with Builder.AddExtra.</summary>
		public Dictionary<string, string> Extras
		{
			get { return extras; }
		}

		public class Builder
		{
			private readonly Dictionary<string, string> extras = new Dictionary<string, string>();

			public Builder AddExtra(string key, string value)
			{
				extras[key] = value;
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest(new Dictionary<string, string>(extras));
			}
		}
	}
}

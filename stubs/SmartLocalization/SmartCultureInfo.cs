// Stand-in for the Smart Localization plugin (SmartLocalization): a language the game can show.
namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		/// <summary>The language's code, e.g. "en" or "es".</summary>
		public string languageCode;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = languageCode;
		}
	}
}

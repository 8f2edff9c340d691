// Stand-in for the Smart Localization plugin (SmartLocalization): the texts of the current language.
using System.Collections.Generic;
using System.Globalization;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	/// <summary>
	/// Holds the key/text pairs of the loaded language. A key with no text gives the key itself.
	/// </summary>
	public class LanguageManager
	{
		public const string DefaultLanguage = "en";

		private static LanguageManager instance;

		private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LanguageManager();
					instance.ChangeLanguage(DefaultLanguage);
				}
				return instance;
			}
		}

		public static bool HasInstance
		{
			get { return instance != null; }
		}

		public void ChangeLanguage(string languageCode)
		{
			if (string.IsNullOrEmpty(languageCode))
			{
				languageCode = DefaultLanguage;
			}
			texts.Clear();
			LanguageFile.Load(languageCode, texts);
			if (OnChangeLanguage != null)
			{
				OnChangeLanguage(this);
			}
		}

		/// <summary>The device's language when the game has its texts, else null.</summary>
		public SmartCultureInfo GetDeviceCultureIfSupported()
		{
			string deviceLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			if (LanguageFile.Exists(deviceLanguage))
			{
				return new SmartCultureInfo(deviceLanguage);
			}
			return null;
		}

		public bool HasKey(string key)
		{
			return key != null && texts.ContainsKey(key);
		}

		public string GetTextValue(string key)
		{
			string text;
			if (key != null && texts.TryGetValue(key, out text))
			{
				return text;
			}
			return key;
		}
	}
}

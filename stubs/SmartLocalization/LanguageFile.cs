// Stand-in for the Smart Localization plugin (SmartLocalization): reads a language's texts from Resources.
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
	/// <summary>
	/// A language's texts are the text asset "Localization/Language.CODE" (for "en-US", "Localization/Language.en" too,
	/// and "Localization/Language" last), in the .resx form: &lt;data name="KEY"&gt;&lt;value&gt;TEXT&lt;/value&gt;&lt;/data&gt;.
	/// No asset means no texts.
	/// </summary>
	internal static class LanguageFile
	{
		public const string ResourcePath = "Localization/Language";

		/// <summary>Whether the game ships texts of that language.</summary>
		public static bool Exists(string languageCode)
		{
			return Resources.Load<TextAsset>(ResourcePath + "." + languageCode) != null;
		}

		public static void Load(string languageCode, Dictionary<string, string> texts)
		{
			TextAsset asset = Resources.Load<TextAsset>(ResourcePath + "." + languageCode);
			int dash = languageCode.IndexOf('-');
			if (asset == null && dash > 0)
			{
				asset = Resources.Load<TextAsset>(ResourcePath + "." + languageCode.Substring(0, dash));
			}
			if (asset == null)
			{
				asset = Resources.Load<TextAsset>(ResourcePath);
			}
			if (asset == null || string.IsNullOrEmpty(asset.text))
			{
				return;
			}
			XDocument doc = XDocument.Parse(asset.text);
			foreach (XElement data in doc.Root.Elements("data"))
			{
				XAttribute name = data.Attribute("name");
				XElement value = data.Element("value");
				if (name != null && value != null)
				{
					texts[name.Value] = value.Value;
				}
			}
		}
	}
}

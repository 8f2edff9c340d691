using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Shows, in the Text on its GameObject, the text of its localization key in the current language.
/// </summary>
public class LocalizedText : MonoBehaviour
{
	public string localizedKey;

	/// <summary>
	/// Setting the key shows its text at once.
	/// </summary>
	public string LocalizedKey
	{
		get
		{
			return localizedKey;
		}
		set
		{
			localizedKey = value;
			UpdateLocalize();
		}
	}

	protected void OnEnable()
	{
		UpdateLocalize();
	}

	public void UpdateLocalize()
	{
		Text text = GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(localizedKey))
		{
			text.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}

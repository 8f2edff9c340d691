/*
 * Fills a row of star icons and a localized message for the daily challenge. An already owned
 * reward lights every star and shows the come-tomorrow text. Otherwise the first stars icons are
 * lit and the rest dimmed, with the before-midnight text.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MLPDailyChallengeInfoController : MonoBehaviour
{

    /// <summary>
    /// Localization keys that LanguageManager turns into the displayed text.
    /// </summary>
    public const string COME_TOMORROW = "UI_DAILY_CHALLENGE_TOMORROW";
    public const string GET_BEFORE_MIDNIGHT = "UI_DAILY_CHALLENGE_MIDNIGHT";

    public Image[] Stars;
    public Sprite StarEnabled, StarDisabled;
    public Text infoText;


    public void Init(int stars, bool alreadyOwned = false)
    {
        if (alreadyOwned)
        {
            if (Stars != null && Stars.Length > 0)
            {
                foreach (var element in Stars)
                {
                    // Every entry in Stars must be assigned, because each one is written without a
                    // null check.
                    element.overrideSprite = StarEnabled;
                }
            }

            if (infoText != null)
                infoText.text = LanguageManager.Instance.GetTextValue(COME_TOMORROW);
        }
        else
        {
            if (Stars != null && Stars.Length > 0)
            {
                // stars is expected to be between 0 and Stars.Length, since Stars is indexed
                // directly. For stars 2 with three icons, icons 0 and 1 are lit and icon 2 is
                // dimmed.
                for (int i = 0; i < stars; i++)
                {
                    Stars[i].overrideSprite = StarEnabled;
                }
                for(int j= stars; j < Stars.Length; j++)
                {
                    Stars[j].overrideSprite = StarDisabled;
                }
            }

            if (infoText != null)
                infoText.text = LanguageManager.Instance.GetTextValue(GET_BEFORE_MIDNIGHT);
        }
    }

}

/*
 * Shows the scene's legal advice button at most once, tracking that in a PlayerPrefs flag. When
 * the app resumes and the popup manager returns no popup, the flag is cleared and the button is
 * shown again. Init must run first to locate the button.
 */
using UnityEngine;

public class MLPLegalAdviceManager : Singleton<MLPLegalAdviceManager>
{
    protected const string LEGAL_ADVICE_LINK_SHOWED_PREF = "legal_advice_link_showed_pref";

    protected MLPLegalAdviceButton LegalAdviceLink;

    public void Init()
    {
        LegalAdviceLink = GetLink();
        ShowLink();
    }

    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            if (Singleton<MLPPopUpManager>.Instance.GetPreviousPopUp(MLPPopUpType.Test) == null)
            {
                IsLinkShowed = false;
                ShowLink();
            }
        }
    }

    protected MLPLegalAdviceButton GetLink()
    {
        MLPLegalAdviceButton link = GameObject.FindObjectOfType<MLPLegalAdviceButton>();
        return link;
    }

    protected void ShowLink()
    {
        if (LegalAdviceLink != null)
        {
            // With the flag clear the button is activated, otherwise it is hidden; the flag is
            // then set, so later calls hide it.
            LegalAdviceLink.gameObject.SetActive(!IsLinkShowed);
            IsLinkShowed = true;
        }
    }

    public bool IsLinkShowed
    {
        get
        {
            // A missing key reads as 0 and so counts as not shown.
            return PlayerPrefs.GetInt(LEGAL_ADVICE_LINK_SHOWED_PREF, 0) == 0 ? false : true;
        }

        set
        {
            PlayerPrefs.SetInt(LEGAL_ADVICE_LINK_SHOWED_PREF, value ? 1 : 0);
        }
    }
}

/*
 * Shows a message popup; callers store the text with SetText or SetTextID, and Init copies it into
 * the Text on each enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MLPUIMessagePopUp : MLPUIManager {
    public Text text;
    /// <summary>
    /// Static, so the last value set is shared by every message popup instance.
    /// </summary>
    protected static String textToShow;
    protected override void OnEnable() {
        this.Init();
    }

    public override void Init() {
        base.Init();
        if(this.text != null) {
            this.text.text = textToShow;
        }
    }

    public override void ClosePopUp() {
        base.ClosePopUp();
        this.AnimationFinishedCallback = (uimanager) => {
            Dismiss(false);
        };
    }

    public static void SetText(String text) {
        textToShow = text;
    }

    public static void SetTextID(String textID) {
        textToShow = SmartLocalization.LanguageManager.Instance.GetTextValue(textID);
    }
}

/*
 * Rate-the-app prompt that opens the store page on YES and closes on NO. Init subscribes to the
 * rate manager's OnUserRepliedToConversation event, and the Dismiss override unsubscribes, so the
 * handler lives only until a dismissal. ClosePopUp plays the out animation through the base class
 * and defers Dismiss to AnimationFinishedCallback. On an orientation change the pop-up shows
 * itself again for the new orientation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SmartLocalization;

public class MLPUIRateAppPopUp : MLPUIManager {

	public const string FIRST_MESSAGE = "HELPSHIFT_FIRST_MESSAGE";

    public MLPUIRateAppPopUp() {
    }

    protected override void OnEnable() {
        base.OnEnable();
        Init();
    }

    public override void Init() {
        base.Init();
        // Init runs on every OnEnable, so each enable adds a subscription that only Dismiss
        // removes.
        MLPRateAppManager.Instance.OnUserRepliedToConversation += HandleOnUserRepliedToConversation;
    }

    private void HandleOnUserRepliedToConversation() {
        ClosePopUp();
    }
    
    protected override MLPPopUpType GetPortraitType() {
        return MLPPopUpType.RateApp;
    }
    protected override MLPPopUpType GetLandscapeType() {
        return MLPPopUpType.RateAppLandscape;
    }
    
    /// <summary>
    /// A conversation reply reaches here through the handler, so it closes the pop-up the same way
    /// the buttons do.
    /// </summary>
    public override void ClosePopUp() {
        base.ClosePopUp();
        
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
            Dismiss(false, null); 
        };
    }
    
    public override void Dismiss(bool clearQueue, Action<MLPAnimatorCallbackReceiver> DismissCallback) {
        MLPRateAppManager.Instance.OnUserRepliedToConversation -= HandleOnUserRepliedToConversation;
        base.Dismiss(clearQueue, DismissCallback);
    }

    protected override void HandLeOnOrientationChanged(GM3ScreenOrientation newOrientation) {
        base.HandLeOnOrientationChanged(newOrientation);
        ShowPopUp(MLPPopUpType.RateApp, MLPPopUpType.RateAppLandscape, true, true, newOrientation);
    }
    
    public void RateApp() {
        // The store page is opened before the rated flag is saved.
        Application.OpenURL(MLPRateAppManager.Instance.APP_ANDROID_PATH);
        MLPRateAppManager.Instance.SetAppRated();
    }

    public void AnswerYES() {
        RateApp();
        ClosePopUp();
    }

    public void AnswerNO() {
		String message = LanguageManager.Instance.GetTextValue(FIRST_MESSAGE);
        ClosePopUp();
    }
}

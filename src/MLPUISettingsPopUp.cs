/*
 * Settings pop-up that mirrors and changes the notification and child-mode toggles, handles social
 * and achievement logins, and opens web pages. OnEnable subscribes to child-mode, login and
 * restore-purchase events and then calls Init, and OnDisable removes the same three handlers, so
 * they react only while the pop-up is active. Init refreshes the login labels, syncs both toggles
 * from their managers and hides the social buttons in child mode. Actions that lead to another
 * pop-up first play the out animation, then switch inside AnimationFinishedCallback, usually
 * hiding this object.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

public class MLPUISettingsPopUp : MLPUIManager {

    public const string CONNECT_TEXT_KEY = "UI_SETTINGS_FBCONNECT";
    public const string DISCONNECT_TEXT_KEY = "UI_SETTINGS_FBDISCONNECT";

    public Text fbButtonText;
    public Text gcButtonText;
    public Text gpgButtonText;
    public Text NotificationsOnText;
    public Text NotificationsOffText;
    public Toggle notifications;
    public Text ChildModeOnText;
    public Text ChildModeOffText;
    public Toggle childMode;
    protected bool isChildMode;
    public Text VersionText;
    public RectTransform FBButton;
    public RectTransform GCButton;
    public RectTransform GPGButton;
    protected bool fbLogin;
    protected bool gpgLogin;
    protected bool gcLogin;

    public MLPUISettingsPopUp() {
    }

    public override void Init() {
        base.Init();

        if (VersionText != null) {
            // The text set on VersionText is used as a format string, and its {0} placeholder
            // receives the version.
            VersionText.text = string.Format(VersionText.text, "1.4.60");
        }
            
        CheckLogin();

        // In Unity, assigning Toggle.isOn raises onValueChanged when the value actually changes.
        notifications.isOn = Singleton<MLPNotificationManager>.Instance.CheckNotification();
        CheckNotifications();

        childMode.isOn = Singleton<MLPAgeGateManager>.Instance.CheckChildMode();
        CheckChildMode();

        // Because checkChildMode is true, the manager's value is read again and the
        // childModeEnabled argument is not used.
        InitSocialButton(childMode.isOn, true);

        bool keyExist = LanguageManager.Instance.HasKey(CONNECT_TEXT_KEY);
    }

    protected override void OnEnable() {
        base.OnEnable();
        MLPAgeGateManager.OnChildModeChanged += HandleOnChildModeChanged;
        MLPAchievementManager.OnUserLogged += HandleOnUserLogged;
        MLPStoreManager.OnRestoreItemsFinished += HandleOnRestoreItemsFinished;
        Init();
    }

    protected override void OnDisable() {
        base.OnDisable();
        MLPAgeGateManager.OnChildModeChanged -= HandleOnChildModeChanged;
        MLPAchievementManager.OnUserLogged -= HandleOnUserLogged;
        MLPStoreManager.OnRestoreItemsFinished -= HandleOnRestoreItemsFinished;
    }

    protected override MLPPopUpType GetPortraitType() {
        return MLPPopUpType.Settings;
    }
    protected override MLPPopUpType GetLandscapeType() {
        return MLPPopUpType.SettingsLandscape;
    }
    
    public void EnableNotifications() {
        // Change enable property.
        Singleton<MLPNotificationManager>.Instance.IsEnabled = notifications.isOn;
        // Change notifications.
        Singleton<MLPNotificationManager>.Instance.ChangeNotifications(notifications.isOn);
        // Tracking
        Dictionary<string, string> values = new Dictionary<string, string>();
        // The logged value is read back from the manager after the change, as "True" or "False".
        values.Add("Enabled", Singleton<MLPNotificationManager>.Instance.IsEnabled.ToString());   
        ((MLPLocalyticsController)Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Notifications", values);
        // Check notifications
        CheckNotifications();
    }
    
    public void EnableChildMode() {
        // The manager's stored mode is compared with the toggle the user just changed to choose a
        // path.
        isChildMode = Singleton<MLPAgeGateManager>.Instance.CheckChildMode();

        if ( isChildMode != childMode.isOn ) {

            // Turning child mode on while logged in to Facebook defers the change. The pop-up
            // closes and opens the disconnection pop-up with ResetAgeGate set, and the manager's
            // mode stays as it was here.
            if ( childMode.isOn && Singleton<MLPSocialManager>.Instance.IsLoggedIn( MLPSocialNetwork.Facebook ) ) {

                ClosePopUp();
                AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
                    gameObject.SetActive( false );

                    MLPUIDisconnectionSure.ResetAgeGate = true;

                    ShowPopUp(MLPPopUpType.DisconnectionSure, MLPPopUpType.DisconnectionSureLandscape, false, false);
                };
            } else {

                // Any other change is applied at once, and the stored age preference is cleared.
                Singleton<MLPAgeGateManager>.Instance.ChangeChildMode( childMode.isOn );
                Singleton<MLPAgeGateManager>.Instance.CleanAgePref();

            }
            
        } else {
            
            // When the toggle and the manager already agree, the same value is written again
            // without clearing the age preference.
            Singleton<MLPAgeGateManager>.Instance.ChangeChildMode( childMode.isOn );

        }

        // Check child mode
        CheckChildMode();
    }

    protected void CheckLogin() {
        // Check login

        fbLogin = Singleton<MLPSocialManager>.Instance.IsLoggedIn(MLPSocialNetwork.Facebook);
        if (fbLogin) {
            fbButtonText.text = LanguageManager.Instance.GetTextValue(DISCONNECT_TEXT_KEY);
        } else {
            fbButtonText.text = LanguageManager.Instance.GetTextValue(CONNECT_TEXT_KEY);
        }

        // The achievements label shows disconnect only when the manager is both authenticated and
        // enabled.
        gpgLogin = Singleton<MLPAchievementManager>.Instance.isAutenticate() && Singleton<MLPAchievementManager>.Instance.IsEnabled();
        if (gpgLogin) {
            gpgButtonText.text = LanguageManager.Instance.GetTextValue(DISCONNECT_TEXT_KEY);
        } else {
            gpgButtonText.text = LanguageManager.Instance.GetTextValue(CONNECT_TEXT_KEY);
        }

    }
    
    protected void CheckChildMode() {
        if (ChildModeOnText != null) {
            // The On and Off labels are kept opposite, and each one is optional.
            ChildModeOnText.gameObject.SetActive(childMode.isOn);
        }

        if (ChildModeOffText != null) {
            ChildModeOffText.gameObject.SetActive(!childMode.isOn);
        }
    }

    protected void CheckNotifications() {
        // Check notifications
        if (Singleton<MLPNotificationManager>.Instance != null) {
            if (NotificationsOnText != null) {
                NotificationsOnText.gameObject.SetActive(notifications.isOn);
            }
            if (NotificationsOffText != null) {
                NotificationsOffText.gameObject.SetActive(!notifications.isOn);
            }
        }
    }
    
    public void GoToPrivacyPolicy() {
        Application.OpenURL("http://www.studio.example/help/privacy-policy-3/");
    }
    
    public void ShowCredits() {
        ClosePopUp();
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
            gameObject.SetActive( false );
            
            ShowPopUp(MLPPopUpType.Credits);
        };
    }

    public void GoToLegal() {
        ClosePopUp();
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
            gameObject.SetActive( false );
            
            MLPUILegalAdvicePopUp.ShowAgeGate = false;
            ShowPopUp(MLPPopUpType.LegalAdvice, MLPPopUpType.LegalAdviceLandscape);
        };
    }
    
    public void GoToWebsite() {
        Application.OpenURL("http://www.studio.example/");
    }

    public void GoToSupport() {
        Application.OpenURL("https://support.studio.example/home");
    }
    
    public void FacebookButton() {
        ClosePopUp();
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
            // fbLogin holds the value from the last CheckLogin, run by Init or a login event, not
            // a fresh check.
            if ( fbLogin ) {
                DisconnectFacebook();
            } else {
                LoginFacebook();
            }

            gameObject.SetActive(false);
        };
    }

    public void AchievementButton() {
        ClosePopUp();
        // The login state is captured when the button is tapped, so the callback acts on that
        // state even if it changes during the animation. It reads IsLogged, not the isAutenticate
        // used by CheckLogin.
        bool achievementManagerLogged = Singleton<MLPAchievementManager>.Instance.IsLogged && Singleton<MLPAchievementManager>.Instance.IsEnabled();
        AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager) {
            if (achievementManagerLogged) {
                Singleton<MLPAchievementManager>.Instance.Logout();
            } else {
                LoginAchievements();
            }

            // Here the pop-up is dismissed with queue clearing instead of only being hidden.
            Dismiss(true);
        };
    }
    
    public void RestorePurchaseButton() {
        Debug.Log("[MLPUISettingsPopUp] Restoring prodcuts");
        // The result arrives later through OnRestoreItemsFinished and is handled only while the
        // pop-up is enabled.
        Singleton<MLPStoreManager>.Instance.RestorePurchases();
    }
    
    protected void DisconnectFacebook() {
        ShowPopUp(MLPPopUpType.DisconnectionSure, MLPPopUpType.DisconnectionSureLandscape, false, false);
    }

    protected void LoginFacebook() {
        // Users who are not adults are sent to the age gate before they can reach the connect
        // pop-up. LoginAchievements below uses the same rule.
        bool adult = Singleton<MLPAgeGateManager>.Instance.IsAdult;
        if ( adult ) {
            ShowPopUp(MLPPopUpType.ConnectFacebook, MLPPopUpType.ConnectFacebookLandscape, false, false);
        } else {
            ShowPopUp(MLPPopUpType.AgeGate, MLPPopUpType.AgeGateLandscape, false, false);
        }
    }

    protected void LoginAchievements() {
        bool adult = Singleton<MLPAgeGateManager>.Instance.IsAdult;
        if ( adult ) {
            Singleton<MLPAchievementManager>.Instance.Login();
        } else {
            ShowPopUp(MLPPopUpType.AgeGate, MLPPopUpType.AgeGateLandscape, false, false);
        }
    }

    protected void InitSocialButton( bool childModeEnabled, bool checkChildMode ) {

        // With checkChildMode true the manager is asked directly. Otherwise the passed value is
        // used, as the child-mode event does.
        bool cm = ( checkChildMode ) ? Singleton<MLPAgeGateManager>.Instance.CheckChildMode() : childModeEnabled;

        if ( FBButton != null ) {
            FBButton.gameObject.SetActive( !cm );
        }        

        if ( GPGButton != null ) {
            GPGButton.gameObject.SetActive( !cm );
        }        
    }

    private void HandleOnChildModeChanged( bool newValue ) {
        // Child-mode events refresh only button visibility, not the toggle or its labels.
        InitSocialButton( newValue, false );
    }

    private void HandleOnUserLogged( bool obj ) {
        // The event argument is ignored, and the labels are rebuilt from the current manager
        // state.
        CheckLogin();
    }

    private void HandleOnRestoreItemsFinished( bool result, string error ) {
        Debug.Log("[MLPUISettingsPopUp] HandleOnRestoreItemsFinished: " + result );
        if ( result ) {
            Debug.Log( " 1 [MLPUISettingsPopUp] HandleOnRestoreItemsFinished " );
            string message = LanguageManager.Instance.GetTextValue("UI_RESTOREPURCHASE_SUCCESSFUL_MESSAGE");
            // The text is handed over through a static setter before the message pop-up is shown
            // below. On failure the handler's error string is set.
            MLPUIMessagePopUp.SetText(message);
        } else {
            Debug.Log( " 2 [MLPUISettingsPopUp] HandleOnRestoreItemsFinished " );
            string message = LanguageManager.Instance.GetTextValue("UI_RESTOREPURCHASE_FAILED_MESSAGE");
            MLPUIMessagePopUp.SetText(error);
        }
        // The portrait and landscape types are both Message, so the same pop-up is used in either
        // orientation.
        MLPUIManager.ShowCorrectPopUp(MLPPopUpType.Message, MLPPopUpType.Message, false);
    }
}

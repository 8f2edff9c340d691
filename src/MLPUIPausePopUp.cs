/*
 * Pause popup whose music and sound toggles mirror the player's saved settings. Init reloads the
 * settings and sets the toggles. Each toggle handler writes the new value back, applies it to
 * SoundManager and saves it through MLPPlayerManager, and sends a Localytics event only when the
 * value actually changed. QuitLevel closes this popup and then opens the quit-level confirmation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MLPUIPausePopUp : MLPUIManager {
    // REFERENCES
    public Toggle SoundToggle;
    public Toggle MusicToggle;

    protected MLPSettingsData Settings;
    /// <summary>
    /// Both default to on and keep that value when no settings object is returned.
    /// </summary>
    protected bool MusicEnabled = true;
    protected bool SoundEnabled = true;

    public override void Init() {
        Settings = Singleton<MLPPlayerManager>.Instance.GetSettings();
        if(Settings != null) {
            SoundEnabled = Settings.SoundEnabled;
            MusicEnabled = Settings.MusicEnabled;
        }
        base.Init();
        this.InitHUD();
    }

    protected override void OnEnable() {
        base.OnEnable();
        this.Init();
    }

    #region Orientation
    protected override MLPPopUpType GetPortraitType() {
		return MLPPopUpType.Pause;
	}

	protected override MLPPopUpType GetLandscapeType() {
		return MLPPopUpType.PauseLandscape;
	}
	#endregion

    public void InitHUD() {
        // Reads Settings without a null check, so Init must have loaded it first.
        Debug.Log("Settings: " + Settings.SoundEnabled + " -- " + Settings.MusicEnabled);
        if(this.MusicToggle != null) {
            this.MusicToggle.isOn = Settings.MusicEnabled;
        }

        if(this.SoundToggle != null) {
            this.SoundToggle.isOn = Settings.SoundEnabled;
        }
    }

    public void MusicConfigPressed() {
        this.MusicEnabled = this.MusicToggle.isOn;
        Debug.Log("[MLPUIPausePopUp] Music Config Changed : " + this.MusicEnabled);
        // The comparison with the saved value has to happen before Settings.MusicEnabled is
        // overwritten below; in the reverse order the two would always match and no event would be
        // sent. Example: saved true and toggle turned off gives false, so an event with
        // Enabled=False is tracked.
        if(Settings != null) {

            // Check if the setting has changed
            if(this.MusicEnabled != Settings.MusicEnabled) {

                // Track
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("Enabled", this.MusicEnabled.ToString());

				((MLPLocalyticsController)Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Music", parameters);
            }

            // Saving runs even when the value is unchanged, so the sound manager and stored
            // settings are reapplied each time.
            Settings.MusicEnabled = this.MusicEnabled;
            Singleton<SoundManager>.Instance.SetVolumeEnabledForMusic(this.MusicEnabled);
            Singleton<MLPPlayerManager>.Instance.UpdateSettings(Settings);
        }
    }

    public void SoundConfigPressed() {
        this.SoundEnabled = this.SoundToggle.isOn;
        Debug.Log("[MLPUIPausePopUp] Sound Config Changed : " + this.SoundEnabled);
        // Follows the music handler, using the Sound_FX event name and the sound-effects volume.
        if(Settings != null) {

            // Check if the setting has changed
            if(this.SoundEnabled != Settings.SoundEnabled) {

                // Track
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("Enabled", this.SoundEnabled.ToString());

				((MLPLocalyticsController)Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.Localytics)).TrackEvent("Sound_FX", parameters);
            }

            Settings.SoundEnabled = this.SoundEnabled;
            Singleton<SoundManager>.Instance.SetVolumeEnabledForSoundEffects(this.SoundEnabled);
            Singleton<MLPPlayerManager>.Instance.UpdateSettings(Settings);
        }
    }

    /**
    * Quit Level
    */
    public void QuitLevel() {
        Debug.Log("[MLPUIPausePopUp] Quit Level");
        this.ClosePopUp();
        // Runs after the close animation: this popup is dismissed with true, and then the
        // quit-level popup is shown.
        this.AnimationFinishedCallback = (uimanager) => {
            Dismiss(true);
            this.ShowPopUp(MLPPopUpType.QuitLevel, MLPPopUpType.QuitLevelLandscape, true);
        };
    }
}

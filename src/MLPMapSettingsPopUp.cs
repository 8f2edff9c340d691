/*
 * Runs the settings popup shown over the map. It copies the player's music and sound settings into
 * two toggles, and writes toggle changes back to the player data, the sound manager and the player
 * manager. It can also hand off to the full settings popup or the invite-friends popup. Each
 * hand-off first starts the close animation through ClosePopUp, then replaces
 * AnimationFinishedCallback, so the next popup opens only after that animation ends. OnEnable
 * reloads playerData from MLPPlayerManager before Init, so the toggles show the current settings
 * each time the popup appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MLPMapSettingsPopUp : MLPUIManager
{
	public Toggle sound;
	public Toggle music;

	public MLPInviteButtonController InviteController;

	protected MLPPlayerData playerData;

	/// <summary>
	/// Init loads playerData only if it is still unset and sets the toggles before base.Init. If
	/// the toggles' value-changed events lead to ChangeMusic or ChangeSoundFx, the stored value
	/// matches here, so no analytics event is logged.
	/// </summary>
	public override void Init()
	{
		if (playerData == null)
		{
			playerData = MLPPlayerManager.Instance.PlayerData;
		}

		if (music != null)
		{
			music.isOn = playerData.Settings.MusicEnabled;
		}

		if (sound != null)
		{
			sound.isOn = playerData.Settings.SoundEnabled;
		}

		base.Init();

		if (InviteController != null)
		{
			InviteController.Init(this, animator);
		}
	}

	protected override void OnEnable()
	{
		playerData = MLPPlayerManager.Instance.PlayerData;

		Init();

		base.OnEnable();
	}

	public override void ClosePopUp()
	{
		base.ClosePopUp();
		
		// This assignment comes after base.ClosePopUp, so it replaces any callback the base set.
		// Dismiss(false) leaves the popup queue in place.
		AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager){
			Dismiss(false);
		};
	}

	protected override MLPPopUpType GetPortraitType()
	{
		return MLPPopUpType.MapSettings;
	}
	
	protected override MLPPopUpType GetLandscapeType()
	{
		return MLPPopUpType.MapSettingsLandscape;
	}
	
	public void ShowSettingPopUp()
	{
		ClosePopUp();

		// This replaces the callback that ClosePopUp just set. The queue is cleared before the
		// settings popup opens in portrait or landscape form.
		AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager){
			Dismiss(true);

			ShowPopUp(MLPPopUpType.Settings, MLPPopUpType.SettingsLandscape, true);
		};
	}

	public void ShowInviteFriends()
	{
		ClosePopUp();
		
		AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager){
			Dismiss(true);
			
			ShowPopUp(MLPPopUpType.InviteFriends, MLPPopUpType.InviteFriendsLandscape, true);
		};
	}

	public void ChangeMusic(bool isOn)
	{
		bool isEnabled = isOn;
		
		// The event is logged only when the value actually changes. For example, turning music off
		// while it is stored as on sends "Music" with Enabled = "False".
		if (playerData != null && playerData.Settings != null)
		{
			//log
			if (isEnabled != playerData.Settings.MusicEnabled)
			{
				Dictionary<string, string> logAttr = new Dictionary<string, string>();
				logAttr.Add("Enabled", isEnabled.ToString());
				
				MLPLocalyticsController loggerLocal = (MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics);
				loggerLocal.TrackEvent("Music", logAttr);
			}
			
			playerData.Settings.MusicEnabled = isEnabled;
		}
		// The sound manager is updated even if playerData or its Settings are null.
		SoundManager.Instance.SetVolumeEnabledForMusic(isEnabled);
		
		MLPPlayerManager.Instance.UpdateSettings(playerData.Settings);
	}
	
	public void ChangeSoundFx(bool isOn)
	{
		bool isEnabled = isOn;
		
		if (playerData != null && playerData.Settings != null)
		{
			//log
			if (isEnabled != playerData.Settings.SoundEnabled)
			{
				Dictionary<string, string> logAttr = new Dictionary<string, string>();
				logAttr.Add("Enabled", isEnabled.ToString());
				
				MLPLocalyticsController loggerLocal = (MLPLocalyticsController)MLPAnalyticsManager.Instance.GetController(MLPAnalyticsControllerType.Localytics);
				loggerLocal.TrackEvent("Sound_FX", logAttr);
			}
			
			playerData.Settings.SoundEnabled = isEnabled;
		}
		SoundManager.Instance.SetVolumeEnabledForSoundEffects(isEnabled);
		
		MLPPlayerManager.Instance.UpdateSettings(playerData.Settings);
	}
}

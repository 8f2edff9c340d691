using UnityEngine;

public class ZALVEVELVideoRewardManager : Singleton<ZALVEVELVideoRewardManager>
{

	#region Constants and Static members
	public const string VIDEO_REWARDED = "VIDEO_REWARDED";
	public static event System.Action OnRewardBasedVideoLoaded;
	public static event System.Action<string> OnRewardBasedVideoFailedToLoad;
	public static event System.Action OnRewardBasedVideoOpened;
	public static event System.Action OnRewardBasedVideoStarted;
	public static event System.Action<string,double> OnRewardBasedVideoRewarded;
	public static event System.Action OnRewardBasedVideoClosed;
	public static event System.Action OnRewardBasedVideoLeftApplication;
	#endregion

	#region Members 
	protected ZALVEVELGoogleDFPController dfpController;
	public bool isVideoRewardAvailable = false;
	public bool hasVideoRewardComplete = false;
	public int videoRewardState;
	public int adsShowedInSession;
	#endregion
	
	#region Constructors	
	protected ZALVEVELVideoRewardManager() { }
	#endregion
	
	#region Unity methods
	void OnEnable()
	{
		ZALVEVELAgeGateManager.OnChildModeChanged += ZALVEVELAgeGateManager_OnChildModeChanged;
	}
	
	void OnDisable()
	{
		ZALVEVELAgeGateManager.OnChildModeChanged -= ZALVEVELAgeGateManager_OnChildModeChanged;
	}
	#endregion

	#region ZALVEVELAgeGateManager interface
	void ZALVEVELAgeGateManager_OnChildModeChanged(bool obj)
	{

		Debug.Log("[ZALVEVELVideoRewardManager] Child Mode Change");
		LoadRewardVideo();
		
	}

	#endregion

	#region Config
	bool VideosAvailable()
	{
		bool available = false;
		if( ( Singleton<ZALVEVELConfigManager>.Instance.SmartAds.VideosPerSession != -1 && adsShowedInSession < Singleton<ZALVEVELConfigManager>.Instance.SmartAds.VideosPerSession)
			|| Singleton<ZALVEVELConfigManager>.Instance.SmartAds.VideosPerSession == -1)
		{
			available = true;
		}

		return available;
	}

	public bool IsVideoRewardAvaiable()
	{
		return isVideoRewardAvailable && Singleton<ZALVEVELConfigManager>.Instance.SmartAds.EnableVideoReward && VideosAvailable() && Singleton<ZALVEVELAgeGateManager>.Instance.GetIsAdult();
	}

	public bool IsVideoRewardContinueAvaiable()
	{
		return isVideoRewardAvailable && Singleton<ZALVEVELConfigManager>.Instance.SmartAds.EnableVideoContinue && VideosAvailable() && Singleton<ZALVEVELAgeGateManager>.Instance.GetIsAdult();
	}
	#endregion	

	#region Video Reward methods

	public void LoadRewardVideo()
	{
		if (!Singleton<ZALVEVELAgeGateManager>.Instance.IsShowed)
		{	
			Debug.Log("[ZALVEVELVideoRewardManager] Trying to load video but NOT show AgeGate  ");
			return;
		}

		Debug.Log("[ZALVEVELVideoRewardManager] Trying to load video: Adult - " + Singleton<ZALVEVELAgeGateManager>.Instance.GetIsAdult());
		if (Singleton<ZALVEVELAgeGateManager>.Instance.GetIsAdult()) 
		{
			Debug.Log("[ZALVEVELVideoRewardManager] Video request ");
			if (this.dfpController == null) 
			{
				this.dfpController = Singleton<ZALVEVELAnalyticsManager>.Instance.GetController(ZALVEVELAnalyticsControllerType.DFP) as ZALVEVELGoogleDFPController;
			}
			
			if (this.dfpController != null) 
			{
				this.dfpController.RequestRewardBasedVideo();
			}
		}
	}

	public void PlayRewardVideo()
	{
		Debug.Log("[ZALVEVELVideoRewardManager] Trying to load video: Adult - " + Singleton<ZALVEVELAgeGateManager>.Instance.IsAdult);
		if (Singleton<ZALVEVELAgeGateManager>.Instance.GetIsAdult()) 
		{
			Debug.Log("[ZALVEVELVideoRewardManager] Video play");
			if (this.dfpController == null) 
			{
				this.dfpController = Singleton<ZALVEVELAnalyticsManager>.Instance.GetController(ZALVEVELAnalyticsControllerType.DFP) as ZALVEVELGoogleDFPController;
			}
			
			if (this.dfpController != null) 
			{
				Singleton<SoundManager>.Instance.SetVolumeEnabledForSoundEffects(false);
				Singleton<SoundManager>.Instance.SetVolumeEnabledForMusic(false);
				this.dfpController.ShowRewardVideo();
			}
		}
	}
	#endregion

	#region Events

	public void RaiseOnRewardBasedVideoLoaded()
	{
		Debug.Log("[ZALVEVELVideoRewardManager] RaiseOnRewardBasedVideoLoaded");
		isVideoRewardAvailable = true;
		if ( OnRewardBasedVideoLoaded != null) {
			OnRewardBasedVideoLoaded();
		}
	}
	
	public void RaiseOnRewardBasedVideoFailedToLoad (string message) 
	{
		Debug.Log("[ZALVEVELVideoRewardManager] RaiseOnRewardBasedVideoFailedToLoad");
		if( OnRewardBasedVideoFailedToLoad != null) {
			OnRewardBasedVideoFailedToLoad(message);
		}
	}

	public void RaiseOnRewardBasedVideoOpened()
	{
		if( OnRewardBasedVideoOpened != null) {
			OnRewardBasedVideoOpened();
		}
	}

	public void RaiseOnRewardBasedVideoStarted()
	{
		if( OnRewardBasedVideoStarted != null) {
			OnRewardBasedVideoStarted();
		}

		if (PlayerPrefs.GetInt(VIDEO_REWARDED, -1) == 1)
		{
			PlayerPrefs.SetInt(VIDEO_REWARDED, 0);
		}
	}

	public void RaiseOnRewardBasedVideoRewarded(string type, double amount)
	{
		if (OnRewardBasedVideoRewarded != null) 
		{
			PlayerPrefs.SetInt(VIDEO_REWARDED, 1);
			OnRewardBasedVideoRewarded(type, amount);
		}
		Singleton<SoundManager>.Instance.SetVolumeEnabledForSoundEffects(Singleton<ZALVEVELPlayerManager>.Instance.PlayerData.Settings.SoundEnabled);
		Singleton<SoundManager>.Instance.SetVolumeEnabledForMusic(Singleton<ZALVEVELPlayerManager>.Instance.PlayerData.Settings.MusicEnabled);

		adsShowedInSession ++;

	}

	
	public void RaiseOnRewardBasedVideoClosed () 
	{
		if( OnRewardBasedVideoClosed != null) {
			OnRewardBasedVideoClosed();
			isVideoRewardAvailable = false;
		}

		Singleton<SoundManager>.Instance.SetVolumeEnabledForSoundEffects(Singleton<ZALVEVELPlayerManager>.Instance.PlayerData.Settings.SoundEnabled);
		Singleton<SoundManager>.Instance.SetVolumeEnabledForMusic(Singleton<ZALVEVELPlayerManager>.Instance.PlayerData.Settings.MusicEnabled);
	}
	
	public void RaiseOnRewardBasedVideoLeftApplication () 
	{
		if( OnRewardBasedVideoLeftApplication != null) {
			OnRewardBasedVideoLeftApplication();
		}
	}

	#endregion
}

using UnityEngine;

public class MLPVideoRewardManager : Singleton<MLPVideoRewardManager>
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
	protected MLPGoogleDFPController dfpController;
	public bool isVideoRewardAvailable = false;
	public bool hasVideoRewardComplete = false;
	public int videoRewardState;
	public int adsShowedInSession;
	#endregion
	
	#region Constructors	
	protected MLPVideoRewardManager() { }
	#endregion
	
	#region Unity methods
	void OnEnable()
	{
		MLPAgeGateManager.OnChildModeChanged += MLPAgeGateManager_OnChildModeChanged;
	}
	
	void OnDisable()
	{
		MLPAgeGateManager.OnChildModeChanged -= MLPAgeGateManager_OnChildModeChanged;
	}
	#endregion

	#region MLPAgeGateManager interface
	void MLPAgeGateManager_OnChildModeChanged(bool obj)
	{

		Debug.Log("[MLPVideoRewardManager] Child Mode Change");
		LoadRewardVideo();
		
	}

	#endregion

	#region Config
	bool VideosAvailable()
	{
		bool available = false;
		if( ( Singleton<MLPConfigManager>.Instance.SmartAds.VideosPerSession != -1 && adsShowedInSession < Singleton<MLPConfigManager>.Instance.SmartAds.VideosPerSession)
			|| Singleton<MLPConfigManager>.Instance.SmartAds.VideosPerSession == -1)
		{
			available = true;
		}

		return available;
	}

	public bool IsVideoRewardAvaiable()
	{
		return isVideoRewardAvailable && Singleton<MLPConfigManager>.Instance.SmartAds.EnableVideoReward && VideosAvailable() && Singleton<MLPAgeGateManager>.Instance.GetIsAdult();
	}

	public bool IsVideoRewardContinueAvaiable()
	{
		return isVideoRewardAvailable && Singleton<MLPConfigManager>.Instance.SmartAds.EnableVideoContinue && VideosAvailable() && Singleton<MLPAgeGateManager>.Instance.GetIsAdult();
	}
	#endregion	

	#region Video Reward methods

	public void LoadRewardVideo()
	{
		if (!Singleton<MLPAgeGateManager>.Instance.IsShowed)
		{	
			Debug.Log("[MLPVideoRewardManager] Trying to load video but NOT show AgeGate  ");
			return;
		}

		Debug.Log("[MLPVideoRewardManager] Trying to load video: Adult - " + Singleton<MLPAgeGateManager>.Instance.GetIsAdult());
		if (Singleton<MLPAgeGateManager>.Instance.GetIsAdult()) 
		{
			Debug.Log("[MLPVideoRewardManager] Video request ");
			if (this.dfpController == null) 
			{
				this.dfpController = Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.DFP) as MLPGoogleDFPController;
			}
			
			if (this.dfpController != null) 
			{
				this.dfpController.RequestRewardBasedVideo();
			}
		}
	}

	public void PlayRewardVideo()
	{
		Debug.Log("[MLPVideoRewardManager] Trying to load video: Adult - " + Singleton<MLPAgeGateManager>.Instance.IsAdult);
		if (Singleton<MLPAgeGateManager>.Instance.GetIsAdult()) 
		{
			Debug.Log("[MLPVideoRewardManager] Video play");
			if (this.dfpController == null) 
			{
				this.dfpController = Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.DFP) as MLPGoogleDFPController;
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
		Debug.Log("[MLPVideoRewardManager] RaiseOnRewardBasedVideoLoaded");
		isVideoRewardAvailable = true;
		if ( OnRewardBasedVideoLoaded != null) {
			OnRewardBasedVideoLoaded();
		}
	}
	
	public void RaiseOnRewardBasedVideoFailedToLoad (string message) 
	{
		Debug.Log("[MLPVideoRewardManager] RaiseOnRewardBasedVideoFailedToLoad");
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
		Singleton<SoundManager>.Instance.SetVolumeEnabledForSoundEffects(Singleton<MLPPlayerManager>.Instance.PlayerData.Settings.SoundEnabled);
		Singleton<SoundManager>.Instance.SetVolumeEnabledForMusic(Singleton<MLPPlayerManager>.Instance.PlayerData.Settings.MusicEnabled);

		adsShowedInSession ++;

	}

	
	public void RaiseOnRewardBasedVideoClosed () 
	{
		if( OnRewardBasedVideoClosed != null) {
			OnRewardBasedVideoClosed();
			isVideoRewardAvailable = false;
		}

		Singleton<SoundManager>.Instance.SetVolumeEnabledForSoundEffects(Singleton<MLPPlayerManager>.Instance.PlayerData.Settings.SoundEnabled);
		Singleton<SoundManager>.Instance.SetVolumeEnabledForMusic(Singleton<MLPPlayerManager>.Instance.PlayerData.Settings.MusicEnabled);
	}
	
	public void RaiseOnRewardBasedVideoLeftApplication () 
	{
		if( OnRewardBasedVideoLeftApplication != null) {
			OnRewardBasedVideoLeftApplication();
		}
	}

	#endregion
}

/*
 * Test harness for MLPVideoRewardManager. It survives scene loads and in Start subscribes a
 * logging handler to each of the manager's seven static reward-video events. It also draws buttons
 * that request and play a reward video. Each handler writes one tagged Debug.Log line, so the
 * order in which events fire can be followed in the console.
 */
using UnityEngine;

public class VideoRewardsTest : MonoBehaviour
{

	void Awake(){
		// Keeps this object, and its subscriptions, alive across scene changes.
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start()
	{
		// The events are static, so the handlers attach to the class; anything raised before Start
		// is not logged.
		MLPVideoRewardManager.OnRewardBasedVideoLoaded += MLPVideoRewardManager_OnRewardBasedVideoLoaded;
		MLPVideoRewardManager.OnRewardBasedVideoClosed += MLPVideoRewardManager_OnRewardBasedVideoClosed;
		MLPVideoRewardManager.OnRewardBasedVideoFailedToLoad += MLPVideoRewardManager_OnRewardBasedVideoFailedToLoad;
		MLPVideoRewardManager.OnRewardBasedVideoLeftApplication += MLPVideoRewardManager_OnRewardBasedVideoLeftApplication;
		MLPVideoRewardManager.OnRewardBasedVideoOpened += MLPVideoRewardManager_OnRewardBasedVideoOpened;
		MLPVideoRewardManager.OnRewardBasedVideoRewarded += MLPVideoRewardManager_OnRewardBasedVideoRewarded;
		MLPVideoRewardManager.OnRewardBasedVideoStarted += MLPVideoRewardManager_OnRewardBasedVideoStarted;
	}

	/// <summary>
	/// Detaches the same seven handlers that Start attached; subscribing again without this would
	/// make each event log twice.
	/// </summary>
	private void Destroy(){
		MLPVideoRewardManager.OnRewardBasedVideoLoaded -= MLPVideoRewardManager_OnRewardBasedVideoLoaded;
		MLPVideoRewardManager.OnRewardBasedVideoClosed -= MLPVideoRewardManager_OnRewardBasedVideoClosed;
		MLPVideoRewardManager.OnRewardBasedVideoFailedToLoad -= MLPVideoRewardManager_OnRewardBasedVideoFailedToLoad;
		MLPVideoRewardManager.OnRewardBasedVideoLeftApplication -= MLPVideoRewardManager_OnRewardBasedVideoLeftApplication;
		MLPVideoRewardManager.OnRewardBasedVideoOpened -= MLPVideoRewardManager_OnRewardBasedVideoOpened;
		MLPVideoRewardManager.OnRewardBasedVideoRewarded -= MLPVideoRewardManager_OnRewardBasedVideoRewarded;
		MLPVideoRewardManager.OnRewardBasedVideoStarted -= MLPVideoRewardManager_OnRewardBasedVideoStarted;
	}

	void MLPVideoRewardManager_OnRewardBasedVideoLoaded ()
	{
		Debug.Log("[VideoRewardManager_Test] VideoLoaded");
	}	
	
	void MLPVideoRewardManager_OnRewardBasedVideoClosed ()
	{
		Debug.Log("[VideoRewardManager_Test] VideoClosed");
	}	
	
	void MLPVideoRewardManager_OnRewardBasedVideoStarted ()
	{
		Debug.Log("[VideoRewardManager_Test] VideoStarted: ");
	}	
	
	void MLPVideoRewardManager_OnRewardBasedVideoOpened ()
	{
		Debug.Log("[VideoRewardManager_Test] VideoOpened: ");
	}	
	
	/// <summary>
	/// The rewarded event carries a string and a number, logged as "arg1 _ arg2".
	/// </summary>
	void MLPVideoRewardManager_OnRewardBasedVideoRewarded (string arg1, double arg2)
	{
		Debug.Log("[VideoRewardManager_Test] VideRewarded: " + arg1 + " _ " + arg2);
	}
	
	void MLPVideoRewardManager_OnRewardBasedVideoLeftApplication ()
	{
		Debug.Log("[VideoRewardManager_Test] VideoLeftApplication: ");
	}

	/// <summary>
	/// Logs the failure text supplied with the event.
	/// </summary>
	void MLPVideoRewardManager_OnRewardBasedVideoFailedToLoad (string arg1)
	{
		Debug.Log("[VideoRewardManager_Test] VideoFailedToLoad: " + arg1);
	}

	void OnGUI(){
		// Fixed pixel rectangles at the top-left; Request asks the manager singleton to load a
		// video, and the Loaded handler logs when it arrives.
		if (GUI.Button(new Rect(10, 10, 200, 100), "RequestVideo")){
			Singleton<MLPVideoRewardManager>.Instance.LoadRewardVideo();
		}	
		if (GUI.Button(new Rect(10, 120, 200, 100), "PlayVideo")){
			Singleton<MLPVideoRewardManager>.Instance.PlayRewardVideo();
		}
	}

}

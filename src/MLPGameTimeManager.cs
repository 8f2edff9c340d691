/*
 * Keeps a running play-time total in PlayerPrefs: Init, run on every OnEnable, loads the saved
 * total and marks the session start, GetGameplayTime adds the time since that mark, and the pause
 * and exit handlers store the sum.
 */
using UnityEngine;

public class MLPGameTimeManager : Singleton<MLPGameTimeManager> {

	const string GAMEPLAY_TIME_PREF 				= "gameplay_time_pref";

	protected float currentTime;
	protected float sessionStartTime;

	void OnEnable () {
		Init();
	}

	void OnApplicationPause () {
		PlayerPrefs.SetFloat(GAMEPLAY_TIME_PREF,GetGameplayTime());
	}

	void OnApplicationExit () {
		PlayerPrefs.SetFloat(GAMEPLAY_TIME_PREF,GetGameplayTime());
	}
	
	public void Init () {
		currentTime 					= PlayerPrefs.GetFloat(GAMEPLAY_TIME_PREF, 0f);
		sessionStartTime 				= Time.time;
	}

	public float GetGameplayTime () {
		
		float gameplayTime 				= currentTime + (Time.time - sessionStartTime);
		
		Debug.Log("[MLPGameTimeManager] gameplay time (minutes) = " + gameplayTime);
		
		return gameplayTime;
	}

}

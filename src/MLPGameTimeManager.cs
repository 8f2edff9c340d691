using UnityEngine;

public class MLPGameTimeManager : Singleton<MLPGameTimeManager> {

	const string GAMEPLAY_TIME_PREF 				= "gameplay_time_pref";

	protected float currentTime;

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
	}

	public float GetGameplayTime () {
		
		currentTime 					= PlayerPrefs.GetFloat(GAMEPLAY_TIME_PREF, 0f);
		currentTime 					+= Time.time % 60;
		
		Debug.Log("[MLPGameTimeManager] gameplay time (minutes) = " + currentTime);
		
		return currentTime;
	}

}

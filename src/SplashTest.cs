using UnityEngine;

public class SplashTest : MonoBehaviour
{
	
	// Use this for initialization
	void Awake()
	{
		// Switches straight to the splash screens scene as soon as this object wakes.
		Singleton<MLPLoadingManager>.Instance.SwitchScene(eScenes.SplashScreens, false);
	}

}

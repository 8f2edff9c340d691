/*
 * Signs in to Google Play Games and reports achievements through it. Leaderboard and UI calls come
 * from the iOS controller and go through Unity's Social API. Init and Login both configure and
 * activate the Play Games platform before authenticating. SignInCallback then writes the outcome
 * into the manager's AutoLogin preference and IsLogged flag and raises its login event.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class MLPAchievementAndroidController : MLPAchievementIOSController
{
   	public override void Init()
	{
		// Overrides the iOS leaderboard name; the base Init is not called here.
		leaderboardName = Singleton<MLPAchievementManager>.Instance.Set.LeaderboardName_Android;
		if(Singleton<MLPAchievementManager>.Instance.IsEnabled())
		{
			Debug.Log("[AchievementAndroidController] Android controller was initialized previously. Trying to login");
			
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
			    PlayGamesPlatform.DebugLogEnabled = true;
			    PlayGamesPlatform.InitializeInstance(config);
			    PlayGamesPlatform.Activate();
			
			// Silent attempt (second argument true), made only when a previous sign-in left
			// AutoLogin Enabled; the result arrives in SignInCallback.
			PlayGamesPlatform.Instance.Authenticate(SignInCallback, true);
		}
		else
		{
			Debug.Log("[AchievementAndroidController] Android controller not was initialized previously");
		}
	}
	
	public override void Login()
	{
		if (!PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
			    PlayGamesPlatform.DebugLogEnabled = true;
			    PlayGamesPlatform.InitializeInstance(config);
			    PlayGamesPlatform.Activate();
			
			// Interactive attempt, so the sign-in UI may appear; it is skipped when the user is
			// already authenticated.
			PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
		}
	}

	public override void Logout()
	{
		PlayGamesPlatform.Instance.SignOut();

		// Disabling AutoLogin stops Init from signing in silently on the next launch.
		Singleton<MLPAchievementManager>.Instance.AutoLogin = AutoLoginState.Disabled;
		Singleton<MLPAchievementManager>.Instance.IsLogged = false;
		Singleton<MLPAchievementManager>.Instance.RaiseOnUserLogged(false);
	}
	
	public void SignInCallback(bool success)
	{
		if (success)
		{
			Debug.Log("[AchievementAndroidController] Signed in!");
			Singleton<MLPAchievementManager>.Instance.AutoLogin = AutoLoginState.Enabled;
		}
		else
		{
			Debug.Log("[AchievementAndroidController] Sign-in failed...");
			Singleton<MLPAchievementManager>.Instance.AutoLogin = AutoLoginState.Disabled;
		}
		// Both outcomes update IsLogged and raise the event, so listeners also learn of a failed
		// sign-in.
		Singleton<MLPAchievementManager>.Instance.IsLogged = success;
		Singleton<MLPAchievementManager>.Instance.RaiseOnUserLogged(success);

	}

	public bool IsAutenticate()
	{
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public override void ReportAchievement (MLPAchievementData achievement, double progress)
	{
		if(Singleton<MLPAchievementManager>.Instance.IsEnabled())
		{
			Social.ReportProgress (achievement.ID_Android, progress, (bool result) => 
		    {	
		        if (result) {
		            Debug.Log("Successfully reported achievement " + achievement.ID_Android);
		        } else {
		            Debug.Log("Failed to report achievement " + achievement.ID_Android);
		        }
		    });
			// Tracked right after the request is sent, without waiting for the report's result.
			Singleton<MLPAnalyticsManager>.Instance.TrackAchievement(achievement.ID_Android);
		}
	}

}

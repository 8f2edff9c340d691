/*
 * Signs in through Unity's Social API and reports achievements through a native plugin function;
 * it is also the base of the Android controller. Init logs in only when the manager's AutoLogin
 * preference is Enabled. Login hands the result to ProcessAuthentication, which on success stores
 * AutoLogin and IsLogged, loads achievement descriptions and achievements only to log them, and
 * raises the manager's login event. Achievement, score and UI calls are all gated on the same
 * AutoLogin check.
 */
using UnityEngine;
using System.Runtime.InteropServices;


public class MLPAchievementIOSController : MLPAchievementController
{

	/// <summary>
	/// Native function linked into the app binary; takes the achievement ID and a progress value.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _ReportAchievement(string achievementID, float progress);

	public override void Init()
	{
		base.Init();
		leaderboardName = Singleton<MLPAchievementManager>.Instance.Set.LeaderboardName_IOS;
		if(Singleton<MLPAchievementManager>.Instance.IsEnabled())
		{
			Debug.Log("[AchievementIOSController] ios controller was initialized previously. Trying to login");
			Login ();
		}
		else
		{
			Debug.Log("[AchievementIOSController] ios controller not was initialized previously");
		}
	}

	
	protected void ProcessAuthentication (bool success) {
		if (success)
		{
			Singleton<MLPAchievementManager>.Instance.AutoLogin = AutoLoginState.Enabled;
			Singleton<MLPAchievementManager>.Instance.IsLogged = true;
			Debug.Log ("Authenticated, checking achievements");
			
			// Request loaded achievements, and register achievement descriptions callback function
			Social.LoadAchievementDescriptions ( (UnityEngine.SocialPlatforms.IAchievementDescription[] descriptions) => {
				// Show error message if task failed or array is empty.
				if(descriptions.Length > 0)
				{
					Debug.Log ("Got "+descriptions.Length+" achievement descriptions");
					string msg = "Achievement Descriptions:\n";
					foreach (UnityEngine.SocialPlatforms.IAchievementDescription a in descriptions)
						msg += "\t"+a.id+" "+a.title+" "+a.unachievedDescription+"\n";
					Debug.Log (msg);
				}
				else 
				{
					Debug.Log ("Failed to load achievement descriptions");
				}
			});
			
			// The login event is raised without waiting for either load callback to run.
			Social.LoadAchievements(ProcessLoadedAchievements);
			Singleton<MLPAchievementManager>.Instance.RaiseOnUserLogged(true);
		}
		else
		{
			// A failed sign-in disables auto login but leaves IsLogged unchanged and raises no
			// event.
			Debug.Log("Failed to authenticate with Game Center.");
			Singleton<MLPAchievementManager>.Instance.AutoLogin = AutoLoginState.Disabled;
		}
	}
	
	protected void ProcessLoadedAchievements (UnityEngine.SocialPlatforms.IAchievement[] achievements) {		
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
			Debug.Log ("Got "+achievements.Length+" achievements");
		

	}

	public override void Login()
	{
		base.Login ();
		Debug.Log("[MLPAchievementIOSController] Login");
		
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	
	public override void Logout()
	{
		base.Logout ();
		Debug.Log("[MLPAchievementIOSController] Logout");
		
		Singleton<MLPAchievementManager>.Instance.AutoLogin = AutoLoginState.Disabled;
		Singleton<MLPAchievementManager>.Instance.IsLogged = false;
		Singleton<MLPAchievementManager>.Instance.RaiseOnUserLogged(false);
	}

	public override void ReportAchievement (MLPAchievementData achievement, double progress)
	{
		// Nothing is sent to the plugin or tracked unless AutoLogin is Enabled.
		if(Singleton<MLPAchievementManager>.Instance.IsEnabled())
		{
			_ReportAchievement(achievement.ID_IOS, 100.0f);
			Singleton<MLPAnalyticsManager>.Instance.TrackAchievement(achievement.ID_IOS);
		}
	}
	
	public override void ReportScore(long score)
	{
		Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardName);
		if(Singleton<MLPAchievementManager>.Instance.IsEnabled())
		{
			// The ID sent to the service comes from the set's GetLeaderboardName, not from the
			// leaderboardName field, which is only logged above.
			string leaderboardID = Singleton<MLPAchievementManager>.Instance.Set.GetLeaderboardName ();

			Social.ReportScore(score, leaderboardID, success =>
			                   	{
				Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
			});
		}
	}

	public override void ShowLeaderboards()
	{
		if(Singleton<MLPAchievementManager>.Instance.IsEnabled())
		{
			base.ShowLeaderboards();
			
			Social.ShowLeaderboardUI(); // Show all leaderboard, default to the first one
		}
	}

	public override void ShowAchievements()
	{
		if(Singleton<MLPAchievementManager>.Instance.IsEnabled())
		{
		    base.ShowAchievements();
		    Social.ShowAchievementsUI();
		}
	}

	protected void DoLeaderboard()
	{
		// m_Leaderboard is static, so every controller shares the last leaderboard created here;
		// DidLoadLeaderboard reads its scores from it.
		m_Leaderboard = Social.CreateLeaderboard();
		m_Leaderboard.id = leaderboardName;
		m_Leaderboard.LoadScores(result => DidLoadLeaderboard(result));
	}
	
	/// <summary>
	/// Logs the scores whatever the result flag says.
	/// </summary>
	protected void DidLoadLeaderboard(bool result)
	{
		Debug.Log("Received " + m_Leaderboard.scores.Length + " scores");
		foreach (UnityEngine.SocialPlatforms.IScore score in m_Leaderboard.scores)
			Debug.Log(score);
	}
}

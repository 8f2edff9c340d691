/*
 * Base platform controller: holds the leaderboard name and empty virtual hooks for login, logout,
 * score, achievement and UI calls, which the manager calls and platform subclasses override.
 */
using UnityEngine;

public class MLPAchievementController : MonoBehaviour
{

	public string leaderboardName;
	public bool isActive;

	protected static UnityEngine.SocialPlatforms.ILeaderboard m_Leaderboard;

	public virtual void Init()
	{
		leaderboardName = Singleton<MLPAchievementManager>.Instance.Set.LeaderboardName_IOS;
	}
	
	public virtual void Login()
	{
	}
	
	public virtual void Logout()
	{
	}
	
	public virtual void ReportScore(long score)
	{
	}
	
	public virtual void ReportAchievement(MLPAchievementData achievement, double progress)
	{
	}
	
	public virtual void ShowLeaderboards()
	{
	}
	
	public virtual void ShowAchievements()
	{
	}
}

/*
 * Loads the achievement set from Resources, counts gameplay events toward each achievement, and
 * forwards unlocks, scores and login requests to a platform controller it creates as a child
 * object. Init must load the set before creating the controller, because the controller's Init
 * reads leaderboard names from Set. Progress is tracked on CurrentAchievementsList, built from
 * copies of the asset entries, and is reported only while IsLogged is true. The auto-login choice
 * persists in PlayerPrefs, and the controllers report sign-in results back through
 * RaiseOnUserLogged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class MLPAchievementManager : Singleton<MLPAchievementManager>
{
	public const string PREF_AUTO_LOGIN = "pref_achievement_auto_login";
	protected const string customAchievement_TrixieTricksID = "little_magician";
	protected const string customAchievement_TrixieCart = "Map_FX_TrixieCart";

	public MLPAchievementsSet Set;
	public List<MLPAchievementData> AchievementsList;
	public List<MLPAchievementData> CurrentAchievementsList;
	
	protected MLPAchievementController achievementController;
	public bool IsLogged;
	
	public string AchievementPath = "Achievements";
	public string SetName = "MLPAchievementsSet";
	
	public static event Action<bool> OnUserLogged;

	/// <summary>
	/// Cleared once the Trixie cart object's action starts; from then on the little_magician
	/// achievement gains no progress.
	/// </summary>
	protected bool canUnlockCustomAchievement1 = true;

	public bool IsActive = true;

	public virtual void Init()
	{
		InitAchivements();
		BindEvents();
		InitController();
	}

	private void InitAchivements()
	{
		// IsActive stays true when no app config is loaded.
		if (Singleton<MLPConfigManager>.Instance.AppConfig != null) {
			IsActive = Singleton<MLPConfigManager>.Instance.AppConfig.AchievementsEnabled;
		}

		var path = PathUtils.Combine (AchievementPath, SetName);
		Set = (MLPAchievementsSet) Resources.Load(path, typeof(MLPAchievementsSet));

		// When the set is missing or empty, both lists keep whatever they held before.
		if(Set != null && Set.achievements != null && Set.achievements.Length > 0)
		{
			AchievementsList = Set.achievements.ToList();

			// Create a copy of achievements
			CurrentAchievementsList = new List<MLPAchievementData>();
			if(AchievementsList != null)
			{
				foreach(MLPAchievementData achievement in AchievementsList)
				{
					MLPAchievementData achievementData = new MLPAchievementData(achievement);
					CurrentAchievementsList.Add(achievementData);
				}
			}
		}
	}
	protected void InitController()
	{
		// With achievements disabled in config no controller exists, so Login, Logout, the Show
		// calls, unlocks and scores all do nothing.
		if(!IsActive)
		{
			return;
		}


		GameObject aController = new GameObject();
		aController.transform.parent = this.gameObject.transform;
		
		// The Android controller is attached on every platform; GetComponent finds it through the
		// base type.
		aController.AddComponent<MLPAchievementAndroidController> ();
		achievementController = aController.GetComponent<MLPAchievementController>();
		achievementController.Init();
	}
		
			
	public void BindEvents()
	{
		// These static events keep this manager referenced until UnbindEvents runs.
		MLPMapInteractableElement.OnActionStarted += HandleOnActionStarted;
		MLPAchievementTrigger.OnGameOnbjectTriggerEnter += HandleOnGameOnbjectTriggerEnter;
		MLPMapInteractableElementGeneric.OnDestroyedObject += HandleOnDestroyedObject;
		Match3BoardGameLogic.OnWinFinished += HandleOnWinFinished;
		MLPInfiniteGameManager.OnInfiniteModeFinished += HandleOnInfiniteModeFinished;
	}

	public void UnbindEvents()
	{
		MLPMapInteractableElement.OnActionStarted -= HandleOnActionStarted;
		MLPAchievementTrigger.OnGameOnbjectTriggerEnter -= HandleOnGameOnbjectTriggerEnter;
		MLPMapInteractableElementGeneric.OnDestroyedObject -= HandleOnDestroyedObject;
		Match3BoardGameLogic.OnWinFinished -= HandleOnWinFinished;
		MLPInfiniteGameManager.OnInfiniteModeFinished -= HandleOnInfiniteModeFinished;
	}
	
	public void Login()
	{
		if(achievementController != null)
		{
			achievementController.Login();
		}
	}
	
	public void Logout()
	{
		if(achievementController != null)
		{
			achievementController.Logout();
		}
	}

	/// <summary>
	/// Reached from the controllers' sign-in and logout paths. Subscribers hear first. A login then
	/// reloads the set and rebuilds CurrentAchievementsList from fresh copies, restarting in-memory
	/// progress, and IsActive follows the login state.
	/// </summary>
	public void RaiseOnUserLogged(bool logged)
	{
		if(OnUserLogged != null)
		{
			OnUserLogged(logged);
		}

		if (logged)
			InitAchivements();

		IsActive = logged;
	}

	public void ShowLeaderboards()
	{
		if(achievementController != null)
		{
			achievementController.ShowLeaderboards();
		}
	}

	public void ShowAchievements()
	{
		if(achievementController != null)
		{
			achievementController.ShowAchievements();
		}
	}
	
	private void HandleOnActionStarted(GameObject obj)
	{
		// Instantiated objects carry a (Clone) suffix, which is removed so names match the set's
		// entries.
		string objName = obj.name.Contains("(Clone)") ? obj.name.Replace("(Clone)",string.Empty) : obj.name;
		if (objName == customAchievement_TrixieCart)
			canUnlockCustomAchievement1 = false;
		CheckAchievement (obj);
	}

	private void HandleOnGameOnbjectTriggerEnter(GameObject obj)
	{
		CheckAchievement (obj);
	}
	
	private void HandleOnDestroyedObject(MLPMapInteractableElementGeneric obj)
	{
		CheckAchievement (obj.gameObject);
	}

	/// <summary>
	/// Convert.ToInt64 rounds the float to the nearest whole number with ties to even, so 1250.5
	/// becomes 1250.
	/// </summary>
	private void HandleOnWinFinished()
	{
		float score = Singleton<MLPPlayerManager>.Instance.GetTotalScore ();
		ReportScore (System.Convert.ToInt64 (score));
	}

	private void HandleOnInfiniteModeFinished()
	{
		float score = Singleton<MLPPlayerManager>.Instance.GetTotalScore (MLPGameMode.Infinite);
		ReportScore (System.Convert.ToInt64 (score));
	}
	
	/// <summary>
	/// Only the first achievement that lists the object's name is advanced. PERFORM counts every
	/// event; RECOLECT counts each distinct name once. Example: RECOLECT with Final_Progress 3 and
	/// events A, B, A, C gives progress 1, 2, 2, 3 and unlocks on C. Later events are ignored
	/// because progress is no longer below the final value.
	/// </summary>
	private void CheckAchievement(GameObject obj)
	{
		Debug.Log ("[MLPAchievementManager] Action started over: " + obj.name);
		MLPAchievementData achievementData = GetAchievement (obj);
		if(achievementData != null)
		{
			if(achievementData.Current_Progress < achievementData.Final_Progress)
			{
				string objName = obj.name.Contains("(Clone)") ? obj.name.Replace("(Clone)",string.Empty) : obj.name;
				if (achievementData.Type == AchievementType.PERFORM || (achievementData.Type == AchievementType.RECOLECT && !achievementData.Current_GameObjectsNames.Contains(objName)))
				{
					bool checkCustomAchievement1 = achievementData.ID == customAchievement_TrixieTricksID;
					bool canUnlockCustomAchievement1 = CanUnlockAchievement(achievementData.ID);
					// Reduces to the CanUnlockAchievement result: only little_magician can be
					// blocked, by the flag cleared in HandleOnActionStarted.
					if (!checkCustomAchievement1 || (checkCustomAchievement1 && canUnlockCustomAchievement1))
					{
						achievementData.Current_Progress = achievementData.Current_Progress + 1;
						achievementData.Current_GameObjectsNames.Add (objName);
					}
				}
				// Runs after every matching event, even when progress did not change this time.
				if(achievementData.Current_Progress >= achievementData.Final_Progress)
				{
					UnlockAchievment(achievementData);
				}
			}
		}
	}

	protected bool CanUnlockAchievement(string id)
	{
		bool canUnlockIt = true;
		if (id == customAchievement_TrixieTricksID && !canUnlockCustomAchievement1) {
			canUnlockIt = false;
		}
		return canUnlockIt;
	}

	public MLPAchievementData GetAchievement(string achievementID)
	{
		MLPAchievementData ach = null;
		
		if(achievementID != null && CurrentAchievementsList != null && CurrentAchievementsList.Count > 0)
		{
			bool finish = false;
			// Linear scan that returns the first entry whose ID matches exactly, or null.
			for(int i = 0, count = CurrentAchievementsList.Count; i < count && !finish; i++)
			{
				MLPAchievementData a = CurrentAchievementsList[i];
				if(a.ID != null && a.ID.Equals(achievementID))
				{
					ach = a;
					finish = true;
				}
			}
		}
		
		return ach;
	}
	
	public MLPAchievementData GetAchievement(GameObject gameObject)
	{
		MLPAchievementData ach = null;
		if(gameObject != null && CurrentAchievementsList != null && CurrentAchievementsList.Count > 0)
		{
			bool finish = false;
			for(int i = 0, count = CurrentAchievementsList.Count; i < count && !finish; i++)
			{
				MLPAchievementData a = CurrentAchievementsList[i];
				string objName = gameObject.name.Contains("(Clone)") ? gameObject.name.Replace("(Clone)",string.Empty) : gameObject.name;
				if(a.GameObjectsNames != null && a.GameObjectsNames.Contains(objName))
				{
					ach = a;
					finish = true;
				}
			}
		}
		
		return ach;
	}

	public bool UnlockAchievment(MLPAchievementData achievement)
	{
		Debug.Log ("[MLPAchievementManager] Unlocking Achievement: " + achievement.ID);
		// Without a controller or a login the unlock is not reported, yet true is still returned.
		if(achievementController != null && IsLogged)
		{
			achievementController.ReportAchievement(achievement, 100.0);
		}
		return true;
	}

	public void ReportScore(float score)
	{		
		if(achievementController != null && IsLogged)
		{
			// The cast truncates toward zero.
			achievementController.ReportScore((long)score);
		}
	}

	public bool isAutenticate()
	{
		bool isAutenticate = IsLogged;
		// With a controller, the answer comes from Play Games rather than from IsLogged.
		isAutenticate = achievementController != null ? achievementController.GetComponent<MLPAchievementAndroidController>().IsAutenticate() : isAutenticate;
		return isAutenticate;
	}
	
	public virtual bool IsEnabled()
	{
		bool isEnabled = false;
		
		// Only a stored Enabled returns true; Undefined, Disabled or any other stored number
		// returns false.
		switch(AutoLogin)
		{
		case AutoLoginState.Enabled:
			isEnabled = true;
			break;
			
		case AutoLoginState.Undefined:
		case AutoLoginState.Disabled:
			isEnabled = false;
			break;	
		}
		
		
		return isEnabled;
	}

	public string GetName(string achievementID)
	{
		foreach(MLPAchievementData a in AchievementsList)
		{
			string id = null;
			id = a.ID_IOS;
			id = a.ID_Android;
			
			if(achievementID == id)
			{
				return a.Name;
			}
		}
		return string.Empty;
	}
	
	public AutoLoginState AutoLogin
	{
		get
		{
			// An unset preference reads as -1, which is cast to AutoLoginState.
			return (AutoLoginState)PlayerPrefs.GetInt(PREF_AUTO_LOGIN, -1);
		}
		set
		{
			PlayerPrefs.SetInt(PREF_AUTO_LOGIN, (int)value);
		}
	}
}

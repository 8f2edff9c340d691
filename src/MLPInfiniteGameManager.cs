/*
 * Runs the infinite game mode on top of MLPGameManager, replacing its Start with one that picks
 * each level from MLPGameModeController. A PlayerPrefs flag marks a run in progress. The first
 * Start of a run resets the level counter, fills continue friends and raises
 * OnInfiniteModeStarted. ResetInfiniteMode records the score, clears the flag and raises
 * OnInfiniteModeFinished. Both this class's Instance and MLPGameManager.Instance point at this
 * object.
 */
using UnityEngine;

public class MLPInfiniteGameManager : MLPGameManager {
	
	public static event System.Action OnInfiniteModeStarted;
	public static event System.Action OnInfiniteModeFinished;

	/// <summary>
	/// Hides the base field; Awake sets this one, and base.Awake then sets the base one too.
	/// </summary>
	static MLPGameManager _instance								= null;

	public bool EnableCheatMode 								= false;

	public static MLPGameManager Instance {
		get {
			return _instance;
		}
	}

	protected override void Awake () {
		_instance 												= this;
		
		base.Awake();
	}

	protected override void OnEnable () {
		base.OnEnable();
		MLPContinueManager.OnContinuePackApplied 				+= HandleOnContinuePackApplied;
	}

	protected override void OnDisable () {
		base.OnDisable();
		MLPContinueManager.OnContinuePackApplied 				-= HandleOnContinuePackApplied;
	}

	protected override void OnDestroy () {
		base.OnDestroy();
	}
	
	/// <summary>
	/// Does not call base.Start, so the level-manager setup, the goal object and the Ready check
	/// are repeated here, while RegisterSounds and the debug-level branch do not run.
	/// </summary>
	protected override void Start () {
		
		if(MLPGameConfig.Instance!=null) {
			MLPGameConfig.Instance.SetGameMode(MLPGameMode.Infinite);
		}

		//fill friends to continue with
		Singleton<MLPContinueManager>.Instance.Init(true,true);

		//initialize Infinite Mode, in case previouslly was not started
		if(PlayerPrefs.GetInt("pref_infinite_mode_started",0)==0)
		{
			Debug.LogError("[MLPInfiniteGameManager] Start Infinite Mode");
			PlayerPrefs.SetInt("pref_infinite_mode_started",1);

			Singleton<MLPPlayerManager>.Instance.InfiniteModeLevelCounter 			= 0;

			Singleton<MLPContinueManager>.Instance.InitContinueFriends();

			if(OnInfiniteModeStarted != null)
			{
				OnInfiniteModeStarted();
			}
		}


		Singleton<MLPGameModeController>.Instance.InitLevelsForGameMode(MLPGameMode.Infinite);
		Match3BoardGameLogic.Instance.levelManager 					= MLPLevelManager.Instance;

		//score
		Singleton<MLPScoreManager>.Instance.Init(true);

		// Counts every level started, including the first of a run, which was reset to 0 above and
		// so reads 1.
		Singleton<MLPPlayerManager>.Instance.InfiniteModeLevelCounter++;

		// Fills the inherited currentLevel and currentChapter; -1 in either leaves the board on
		// MLPLevelManager and logs an error.
		Singleton<MLPGameModeController>.Instance.GetNewLevel(MLPGameMode.Infinite, out currentLevel, out currentChapter);

		if(currentLevel!=-1 && currentChapter!=-1)
		{
			Match3BoardGameLogic.Instance.levelManager 					= Singleton<LevelManager>.Instance;

			Match3BoardGameLogic.Instance.levelManager.CurrentChapter 	= currentChapter;
			Match3BoardGameLogic.Instance.levelManager.CurrentLevel 	= currentLevel;
		}
		else
		{
			Debug.LogError("There is not level to play!");
		}

		if(GoalGameObjectPrefab!=null)
		{
			GoalGameObject 		= Instantiate(GoalGameObjectPrefab).GetComponent<MLPGoalObject>();
			GoalGameObject.gameObject.SetActive(false);
		}

		if(Singleton<MLPLoadingManager>.Instance.sceneState == MLPLoadingManager.SceneState.Ready)
		{
			StartCoroutine(StartGame());
		}


		Singleton<MLPContinueManager>.Instance.ResetFriends();
	}

	/// <summary>
	/// Stores the running score as the infinite total after each won level.
	/// </summary>
	protected override void HandleOnWinFinished () {
		base.HandleOnWinFinished();

		//Player Infinite Record
		Singleton<MLPPlayerManager>.Instance.SetTotalScore(MLPGameMode.Infinite,Singleton<MLPScoreManager>.Instance.CurrentScore);
	}

	protected override void HandleOnScoreUpdated (float obj)
	{
		base.HandleOnScoreUpdated(obj);
	}

	protected override void HandleOnLoseFinished () {
		base.HandleOnLoseFinished();
	}

	/// <summary>
	/// Ends a run: the next Start finds the flag at 0 and begins a fresh run. The repeat counter in
	/// PlayerPrefs goes up by one, and the score is reported and stored before being reset.
	/// </summary>
	public void ResetInfiniteMode () {

		Debug.LogError("[MLPInfiniteGameManager] Finish Infinite Mode");
		PlayerPrefs.SetInt("pref_infinite_mode_started",0);

		int infiniteTimesRepeated 				= PlayerPrefs.GetInt("pref_infinite_mode_times_repeated",0);
		infiniteTimesRepeated++;
		PlayerPrefs.SetInt("pref_infinite_mode_times_repeated",infiniteTimesRepeated);

		MLPAnalyticsManager.DiscordModeTracker.SetTotalScore(Singleton<MLPScoreManager>.Instance.CurrentScore);

		//Player Infinite Record
		Singleton<MLPPlayerManager>.Instance.SetTotalScore(MLPGameMode.Infinite,Singleton<MLPScoreManager>.Instance.CurrentScore);

		if(OnInfiniteModeFinished != null)
		{
			OnInfiniteModeFinished();
		}

		//Init Friends for Continue Feature
		Singleton<MLPContinueManager>.Instance.InitContinueFriends();

		//start again
		Singleton<MLPScoreManager>.Instance.Init(true);
		Singleton<MLPScoreManager>.Instance.ResetScore();
	}


	void HandleOnContinuePackApplied (MLPContinueManager arg1, MLPContinuePack arg2)
	{
		//reset friends if continue was applied. Next time pop up shows friends are the same
		Singleton<MLPContinueManager>.Instance.ResetFriends();
	}
}

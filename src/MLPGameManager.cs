/*
 * Drives one match-3 level in the scene. It hooks board, tutorial, score, pop-up and loading
 * events, starts the level once the scene is ready, and tracks a GameState that is set to
 * Initialized, Started, Paused, Win or GameOver. Start or the scene-loaded event runs StartGame,
 * which loads and starts the board. The board's start event then takes a life, refreshes tile
 * images, picks a soundtrack and shows the goals pop-up; dismissing that pop-up spawns boosters
 * and starts play or the tutorial. Subscriptions made in Awake are removed in OnDestroy, those
 * made in OnEnable in OnDisable, and the last instance to run Awake is exposed through the static
 * Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class MLPGameManager : GameManager {

	protected const string RECHARGEABLES_PATH 				= "PowerUps/MLPRechargeablePowerUpSet";

	public const float MLP_STARS_LEVEL_1 					= 5000f;
	public const float MLP_STARS_LEVEL_2 					= 10000f;
	public const float MLP_STARS_LEVEL_3 					= 20000f;


	/// <summary>
	/// Set in Awake; with more than one manager alive, the one that woke last is the one returned.
	/// </summary>
	static MLPGameManager _instance				= null;

	/// <summary>
	/// Loaded from Resources in Awake; if no asset sits at RECHARGEABLES_PATH it is null and
	/// InitRechargeablePowerUp takes its no-power-up branch.
	/// </summary>
	MLPRechargeablePowerUpSet RechargeablesSet;

	
	public bool EnableTutorial					= true;

	public ParticleSystem FinishParticles;
	public ParticleSystem SpawnParticles;


	/// <summary>
	/// Created from GoalGameObjectPrefab in Start and left inactive; stays null when no prefab is
	/// assigned.
	/// </summary>
	[HideInInspector]
	public MLPGoalObject GoalGameObject;
	public MLPBossObstacle BossObstacle;

	public MLPHudParticleTrail HudRechargeableParticleTrail;

	public GameObject GoalGameObjectPrefab;
	public Vector3 OffsetFinishParticles;

	public Camera UICamera;
	public Camera GameCamera;
	public bool EnableGoalToGoal = false;

	GameObject finishParticlesGO;

	public GameState State;

	public MLPScoreNumberManager ScoreNumberManager;
	public MLPSoundTrackStatusManager CurrentSoundTrack;

	/// <summary>
	/// Created on the first InitRechargeablePowerUp call from the set's template and reused by
	/// later calls.
	/// </summary>
	public MLPRechargeablePowerUp currentRechargeablePU;

	
	public static MLPGameManager Instance {
		get {
			return _instance;
		}
	}

	protected override void Awake () {
		base.Awake();

		// Covers the case where loading finishes after Start has run; see the Ready check in
		// Start.
		MLPLoadingManager.OnSceneLoaded += HandleOnSceneLoaded;

		_instance = this;


		Application.targetFrameRate = 60;

		//TUTORIAL

		if(EnableTutorial)
		{
			// Reads MLPLevelManager's current level at wake time, before Start may hand the board
			// a different level manager.
			Singleton<MLPTutorialManager>.Instance.Init(MLPLevelManager.Instance.CurrentLevel);
		}


		Match3BoardGameLogic.OnStartGame					+= HandleOnStartGame;

		Match3BoardGameLogic.OnRestartGame 					+= Match3BoardGameLogic_OnRestartGame;

		Match3BoardGameLogic.OnWinExtraActions				+= HandleOnWinExtraActions;

		RechargeablesSet 	= (MLPRechargeablePowerUpSet)Resources.Load(RECHARGEABLES_PATH, typeof(MLPRechargeablePowerUpSet));


		// Looks on this object only; when the component is absent one is added and a warning is
		// logged.
		ScoreNumberManager = gameObject.GetComponent<MLPScoreNumberManager>();

		if(ScoreNumberManager==null)
		{
			gameObject.AddComponent<MLPScoreNumberManager>();
			Debug.LogWarning("---- GAME MANAGER NO TIENE SCORE NUMBER MANAGER, AÑADIR AQUI! :)");
		}

	}

	void Match3BoardGameLogic_OnRestartGame ()
	{
		State 	= GameState.Started;
	}


	/// <summary>
	/// The scene index is ignored, so any finished load starts the level.
	/// </summary>
	void HandleOnSceneLoaded (int scene)
	{
		StartCoroutine(StartGame());
	}


	/// <summary>
	/// Points the board at MLPLevelManager, then, in DebugMode with both currentLevel and
	/// currentChapter different from -1, swaps in the generic LevelManager forced to that chapter
	/// and level.
	/// </summary>
	protected override void Start () {

		Match3BoardGameLogic.Instance.levelManager = MLPLevelManager.Instance;

		RegisterSounds();

		if(DebugMode && currentLevel!=-1 && currentChapter!=-1)
		{
			Match3BoardGameLogic.Instance.levelManager = Singleton<LevelManager>.Instance;

			Match3BoardGameLogic.Instance.levelManager.CurrentChapter 		= currentChapter;
			Match3BoardGameLogic.Instance.levelManager.CurrentLevel 		= currentLevel;
		}


		if(GoalGameObjectPrefab!=null)
		{
			GoalGameObject 		= Instantiate(GoalGameObjectPrefab).GetComponent<MLPGoalObject>();
			GoalGameObject.gameObject.SetActive(false);
		}

		// If loading is already Ready the level starts now; otherwise HandleOnSceneLoaded starts
		// it when OnSceneLoaded fires.
		if(Singleton<MLPLoadingManager>.Instance.sceneState == MLPLoadingManager.SceneState.Ready)
		{
			StartCoroutine(StartGame());
		}


		Singleton<MLPContinueManager>.Instance.Init(false,false);
	}

	protected override void OnEnable () {
		base.OnEnable();

		MLPScoreManager.OnScoreUpdated 						+= HandleOnScoreUpdated;
		MLPTileTapInput.OnTapTileFail 						+= HandleOnTapTileFail;
		MatchRuleBase.OnMatchRuleRaised 					+= HandleOnMatchRuleRaised;
		Match3BoardGameLogic.OnPostStableBoard 				+= HandleOnPostStableBoard;

		AbstractLoseCondition.OnNewMove 					+= HandleOnNewMove;

		MLPTutorialEvent.OnTutorialEventStarted 			+= HandleOnTutorialEventStarted;
		MLPTutorialEvent.OnTutorialEventEnded 				+= HandleOnTutorialEventEnded;
		MLPTutorialEvent.OnTutorialEventDestroyed 			+= HandleOnTutorialEventDestroyed;

		MLPTutorialManager.OnTutorialLevelEnded 			+= MLPTutorialManager_OnTutorialLevelEnded;
	}

	void MLPTutorialManager_OnTutorialLevelEnded (int id)
	{
		State 			= GameState.Started;
	}


	/// <summary>
	/// Loads the current level into the board found in the scene, then starts it; the single yield
	/// only makes this usable as a coroutine.
	/// </summary>
	protected override IEnumerator StartGame () {
		FindObjectOfType<Match3BoardGameLogic>().LoadLevel();
		FindObjectOfType<Match3BoardGameLogic>().StartGame();
		yield return null;
	}

	void HandleOnTutorialEventDestroyed (MLPTutorialEvent tutorialEvent, bool cancelNextSteps)
	{
		ChangeMatchesFinder(true);
	}

	void HandleOnTutorialEventEnded (MLPTutorialEvent tutorialEvent, bool cancelNextSteps)
	{
		ChangeMatchesFinder(true);

		// Only the end of the step with id 1 reports tutorial completion, to two analytics
		// controllers.
		if(tutorialEvent.GetId()==1)
		{
			((MLPKochavaController)Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.Kochava)).TrackTutorialComplete();
			((MLPFacebookAnalyticsController)Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.Facebook)).TrackTutorialComplete();
		}
	}

	/// <summary>
	/// While a tutorial step runs, help from the color-island matches finder is off; ending or
	/// destroying the step turns it back on.
	/// </summary>
	void HandleOnTutorialEventStarted (MLPTutorialEvent tutorialEvent)
	{
		ChangeMatchesFinder(false);
	}

	/// <summary>
	/// Mirrors OnEnable so the static events keep no handler of a disabled manager.
	/// </summary>
	protected override void OnDisable () {
		base.OnDisable();

		MLPScoreManager.OnScoreUpdated 						-= HandleOnScoreUpdated;
		MLPScoreManager.OnScoreUpdated 						-= HandleOnScoreUpdated;
		MLPTileTapInput.OnTapTileFail 						-= HandleOnTapTileFail;
		MatchRuleBase.OnMatchRuleRaised 					-= HandleOnMatchRuleRaised;
		Match3BoardGameLogic.OnPostStableBoard 				-= HandleOnPostStableBoard;

		AbstractLoseCondition.OnNewMove 					-= HandleOnNewMove;

		MLPTutorialEvent.OnTutorialEventStarted 			-= HandleOnTutorialEventStarted;
		MLPTutorialEvent.OnTutorialEventEnded 				-= HandleOnTutorialEventEnded;
		MLPTutorialEvent.OnTutorialEventDestroyed 			-= HandleOnTutorialEventDestroyed;

		MLPTutorialManager.OnTutorialLevelEnded 			-= MLPTutorialManager_OnTutorialLevelEnded;
	}
	
	/// <summary>
	/// Removes the subscriptions made in Awake; they live here rather than in OnDisable so they
	/// stay active while the object is merely disabled.
	/// </summary>
	protected virtual void OnDestroy () {
		Match3BoardGameLogic.OnStartGame				-= HandleOnStartGame;
		Match3BoardGameLogic.OnRestartGame 					-= Match3BoardGameLogic_OnRestartGame;
		Match3BoardGameLogic.OnWinExtraActions				-= HandleOnWinExtraActions;

		MLPLoadingManager.OnSceneLoaded 					-= HandleOnSceneLoaded;
	}
	




	/// <summary>
	/// Any raised match rule clears every tile highlight on the board.
	/// </summary>
	void HandleOnMatchRuleRaised (MatchRuleBase arg1, List<DefaultTile> arg2)
	{
		StopHighlight();
	}

	/// <summary>
	/// Empty hook for subclasses, run on each MLPScoreManager.OnScoreUpdated.
	/// </summary>
	protected virtual void HandleOnScoreUpdated (float obj)
	{}
	

	public void StartFinishParticles () {
		if(FinishParticles!=null) {
			FinishParticles.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Deactivation is left to DisableParticleAfterAlive; without that component the particles stay
	/// on.
	/// </summary>
	public void EndFinishParticles () {
		if(FinishParticles!=null) {

			DisableParticleAfterAlive particle 			= FinishParticles.GetComponent<DisableParticleAfterAlive>();
			if(particle!=null){
				particle.Deactivate();
			}
		}
	}

	/// <summary>
	/// Win is set as soon as the extra win actions begin, before HandleOnWinFinished sets it again.
	/// </summary>
	void HandleOnWinExtraActions (WinExtraAction extraAction)
	{
		State 				= GameState.Win;

		StartFinishParticles();
	}

	/// <summary>
	/// Only ColorTile and MLPRescueTile react to a failed tap; null and other tile types are
	/// ignored.
	/// </summary>
	void HandleOnTapTileFail (DefaultTile tile)
	{
		if(tile!=null) {
			if(tile is ColorTile) {
				((ColorTile)tile).TapFail();
			}
			else if(tile is MLPRescueTile) {
				((MLPRescueTile)tile).TapFail();
			}
		}
	}

	/// <summary>
	/// Handles the board's start event. A life is taken up front and added back in
	/// HandleOnWinFinished. Matches are found before ChangeTilesInnerImage, which reads the
	/// finder's match data.
	/// </summary>
	public virtual void HandleOnStartGame () {

		Singleton<MLPLivesManager>.Instance.LoseLife();
		
		Match3BoardGameLogic.Instance.MatchesFinder.FindMatches();

		ChangeTilesInnerImage();


		InitSoundTrack();


		Singleton<MLPAnalyticsManager>.Instance.TrackStartLevel(MLPLevelManager.Instance.CurrentLevel);

		//score
		Singleton<MLPScoreManager>.Instance.Init(false);

		// The goals pop-up appears one second later; its dismissal continues the flow in
		// HandleOnPopUpDismissed.
		Invoke("ShowGoals", 1f);
		
		// Subscribed once per start and removed on the first dismissal.
		MLPPopUpManager.OnPopUpDismissed 					+= HandleOnPopUpDismissed;
	

	}

	protected void ShowGoals()
	{
		MLPUIManager.ShowCorrectPopUp(MLPPopUpType.Goals, MLPPopUpType.GoalsLandscape, false);
	}

	/// <summary>
	/// Unsubscribes before checking the type, so only the first pop-up dismissed after a start is
	/// handled; if that is not a goals pop-up, boosters and the tutorial are not started from here.
	/// </summary>
	protected void HandleOnPopUpDismissed (MLPUIManager popUp)
	{
		MLPPopUpManager.OnPopUpDismissed 						-= HandleOnPopUpDismissed;
		
		if(popUp.PopUpType == MLPPopUpType.Goals || popUp.PopUpType == MLPPopUpType.GoalsLandscape){

			MLPGameBoostersManager.SpawnSelectedBoosters();

			//tutorial
			if(Singleton<MLPTutorialManager>.Instance.HasTutorial())
			{
				// With a tutorial the state stays Initialized until
				// MLPTutorialManager.OnTutorialLevelEnded sets Started.
				State 			= GameState.Initialized;
				Singleton<MLPTutorialManager>.Instance.StartTutorial();
			}
			else
			{
				State 			= GameState.Started;
			}

			
		}


	}

	protected override void HandleOnNewMove (){
		base.HandleOnNewMove();
	}

	/// <summary>
	/// State is set before the base class handles the loss.
	/// </summary>
	protected override void HandleOnLoseFinished () {
		State 	= GameState.GameOver;
		base.HandleOnLoseFinished();
	}

	/// <summary>
	/// Adds back the life taken in HandleOnStartGame and stops the finish particles started by
	/// HandleOnWinExtraActions.
	/// </summary>
	protected override void HandleOnWinFinished () {
		Singleton<MLPLivesManager>.Instance.AddLife();
		State 	= GameState.Win;

		EndFinishParticles();
		
		base.HandleOnWinFinished();
	}

	/// <summary>
	/// After every stable board, matches are searched again so tile images show the current combos.
	/// </summary>
	protected void HandleOnPostStableBoard () {
		Match3BoardGameLogic.Instance.MatchesFinder.FindMatches();
		ChangeTilesInnerImage();
	}

	/// <summary>
	/// Static and reads the board's current matches finder; does nothing unless it is an
	/// MLPColorIslandMatchesFinder.
	/// </summary>
	public static void ChangeMatchesFinder(bool helpEnabled)
	{
		AbstractMatchesFinder matchFinder = Match3BoardGameLogic.Instance.MatchesFinder;

		if (matchFinder != null && matchFinder is MLPColorIslandMatchesFinder )
		{
			MLPColorIslandMatchesFinder matchfinder = (MLPColorIslandMatchesFinder)Match3BoardGameLogic.Instance.MatchesFinder;
			matchfinder.HelpEnabled = helpEnabled;
		}
	}

	/// <summary>
	/// Toggle for a UI button. A paused board resumes and the state becomes Started; otherwise the
	/// state becomes Paused, the label reads Resume, the board pauses and tile input is disabled. A
	/// null sender only skips the label.
	/// </summary>
	public void PauseGame (UnityEngine.UI.Button sender) {
		if(Match3BoardGameLogic.Instance.isPaused) {
			State 			= GameState.Started;
			ResumeGame(sender);
		}
		else {
			State 			= GameState.Paused;
			if(sender!=null) {
				sender.GetComponentInChildren<Text>().text = "Resume";
			}
			Match3BoardGameLogic.Instance.Pause(true);
			AbstractTileInput.Instance.DisableInput();
		}
	}

	/// <summary>
	/// Restores the label and input but leaves State as it is; PauseGame sets Started before
	/// calling it.
	/// </summary>
	public void ResumeGame (UnityEngine.UI.Button sender) {
		if(sender!=null) {
			sender.GetComponentInChildren<Text>().text = "Pause";
		}
		Match3BoardGameLogic.Instance.Pause(false);
		AbstractTileInput.Instance.ResetInput();
	}


	/// <summary>
	/// Walks every board piece, whereas StartHighlight touches only the tiles it is given.
	/// </summary>
	public void StopHighlight () {

		Match3BoardGameLogic.Instance.BoardData.ApplyActionToAll(
			(boardPiece) => {
				if(boardPiece.Tile!=null) {
					if(boardPiece.Tile is ColorTile){
						((ColorTile)boardPiece.Tile).StopHighlight();
					}
				}
			}, 
			true);

	}

	/// <summary>
	/// A null or empty list does nothing, and entries that are not ColorTile are skipped.
	/// </summary>
	public void StartHighlight (List<DefaultTile> tiles) {
		if(tiles!=null && tiles.Count>0) {
			foreach(DefaultTile tile in tiles) {
				if(tile is ColorTile) {
					((ColorTile)tile).Hightlight();
				}
			}
		}
	}



	// matches inner images
	public void ChangeTilesInnerImage () {

		// Starts from every ColorTile on the board. Tiles in a match take the type from that
		// match's rule and are dropped from the list, and the rest get NORMAL. Example: ColorTiles
		// A, B and C with one island match of A and B gives A and B the rule's special type and C
		// NORMAL.
		List<DefaultTile> allTiles 			= new List<DefaultTile>();

		Match3BoardGameLogic.Instance.BoardData.ApplyActionToAll(
			(boardPiece) => {
				if(boardPiece!=null && boardPiece.Tile!=null) {
					if(boardPiece.Tile is ColorTile) {
						allTiles.Add(boardPiece.Tile);
					}
				}
			}, 
			true);

		
		List<MatchData> matches 	= Match3BoardGameLogic.Instance.MatchesFinder.matchAdvancedData;
		if(matches!=null && matches.Count>0) {
			foreach(MatchData match in matches) {
				TileType tileType 	= GetTileType(match.rule);
				if(match.tiles!=null && match.tiles.Count>0) {
					// A tile in two matches ends with the later match's type; the second Remove
					// finds nothing and leaves the list unchanged.
					foreach(DefaultTile tile in match.tiles) {
						if(tile is ColorTile) {
							((ColorTile)tile).ChangeInnerImage(tileType);
							allTiles.Remove(tile);
						}
					}
				}
			}
		}

		foreach(DefaultTile tile in allTiles) {
			if(tile is ColorTile) {
				((ColorTile)tile).ChangeInnerImage(TileType.NORMAL);
			}
		}
	}

	/// <summary>
	/// Line combos are tested before plain islands, so a rule passing both type tests yields
	/// specialTileForRow; a null or other rule gives NORMAL.
	/// </summary>
	protected virtual TileType GetTileType (MatchRuleBase rule) {
		TileType result 		= TileType.NORMAL;

		if(rule!=null) {
			if(rule is MatchRuleIslandLineCombo){
				result 			= ((MatchRuleIslandLineCombo)rule).specialTileForRow;
			}
			else if(rule is MatchRuleIsland) {
				result 			= ((MatchRuleIsland)rule).specialTileTypeToSpawn;
			}
		}

		return result;
	}


	/// <summary>
	/// Both goal queries pass straight through to the board's win conditions.
	/// </summary>
	public int GetGoalsLeft()
	{
		return Match3BoardGameLogic.Instance.WinConditions.GetObjectivesLeft();
	}

	public List<int> GetGoalsLeftByWinConditions()
	{
		return Match3BoardGameLogic.Instance.WinConditions.GetObjectivesLeftByWinCondition();
	}
	

	//comprueba en el nivel actual si hay definido "RechargeablePU_ID" para establecer el poder recargable correspondiente
	public void InitRechargeablePowerUp(RectTransform hudPonyPivot) {

		// When the current level data is null nothing happens, not even a pony controller init.
		MLPLevelData levelInfo 		= MLPLevelManager.Instance.GetCurrentLevelInfo();
		
		MLPHudPonyController ponyController = FindObjectOfType<MLPHudPonyController>();
		
		if(levelInfo!=null) {
			//comprobamos si el nivel tiene poder recargable
			string rechargeablePUId = levelInfo.RechargeablePU_ID;
			string bossId			= levelInfo.Boss_ID;

			// A non-empty Boss_ID takes the place of RechargeablePU_ID in the lookup: with Boss_ID
			// empty and RechargeablePU_ID a it searches a, with Boss_ID b it searches b.
			string searchedId		= rechargeablePUId;

			if(!string.IsNullOrEmpty(bossId))
			{
				searchedId 			= bossId;
			}
			

			bool configBoss			= false;

			// RechargeablePU_ID must be non-null even when a boss id drives the lookup.
			if(RechargeablesSet!=null && rechargeablePUId != null && searchedId!=null) {
				//localizamos el poder recargable declarado en el nivel
				MLPRechargeablePowerUp rpu = RechargeablesSet.GetPowerUpById(searchedId);

				if(rpu != null) {

					// Instantiated only on the first call; later calls keep the existing copy even
					// if the level names another id.
					if(currentRechargeablePU==null)
					{
						currentRechargeablePU 				= Instantiate<MLPRechargeablePowerUp>(rpu);
					}

					if(currentRechargeablePU is MLPBoss )
					{
						// For a boss, the power-up id is replaced with the one the provider maps
						// from RechargeablePU_ID, and the boss is configured with the level's
						// difficulty and the HUD pivot.
						if(((MLPBoss)currentRechargeablePU).IsBoss())
						{
							configBoss 											= true;

							currentRechargeablePU.PowerUpId 					= ((MLPPowerUpProvider)Match3BoardGameLogic.Instance.BoardData.PowerUpProvider).GetPUIdForRechargeable(rechargeablePUId, RechargeablesSet);
							
							((MLPBoss)currentRechargeablePU).Config((int)levelInfo.BossDifficultyLevel,hudPonyPivot);
						}
					}

					currentRechargeablePU.SetConsumible(levelInfo.IsRechargeablePUConsumible);

					// Only a power-up the board's provider offers gets the level's score
					// conditions. Otherwise the pony controller gets null, except for a configured
					// boss, which still gets the power-up.
					bool containsPowerUp 								= Match3BoardGameLogic.Instance.BoardData.PowerUpProvider.ContainsPowerUp(currentRechargeablePU.PowerUpId);

					if(containsPowerUp)
					{
						currentRechargeablePU.Condition.MinScore 			= levelInfo.MinScoreForRechargeablePU;
						currentRechargeablePU.Condition.MainTilePercentage 	= levelInfo.MainTileScorePercentage;
						currentRechargeablePU.Condition.SecondaryTilesPercentage = levelInfo.SecondaryTilesScorePercentage;
						
						if(ponyController != null) {
							ponyController.Init(currentRechargeablePU);
						}
					}
					else
					{
						Debug.LogError("You are trying to set up a Rechargeable Power Up that is not avaiable at Level");

						if(ponyController != null && !configBoss) {
							ponyController.Init(null);
						}
						else if(ponyController != null && configBoss) {
							ponyController.Init(currentRechargeablePU);
						}
					}
					
					
				}
				else {
					if(ponyController != null) {
						ponyController.Init(null);
					}
				}
			}
			else {
				Debug.Log("There is not Rechargeable PowerUp at Level");
				if(ponyController != null) {
					//inicializamos el boton de recargable sin tipo
					ponyController.Init(null);
				}
			}
		}
	}


	public void InitSoundTrack()
	{
		// Picks the most specific track: the level's own, then its zone's, then its adventure's.
		// With none found, or no board in the scene, any current track keeps playing.
		MLPSoundTrackStatusManager trackSound 						= null;

		MLPLevelData levelInfo 		= MLPLevelManager.Instance.GetCurrentLevelInfo();

		if(levelInfo!=null)
		{
			MLPAdventureData adventureInfo 					= MLPLevelManager.Instance.GetAdventureInfo(levelInfo.Adventure);

			MLPAdventureZoneData zoneInfo 					= null;

			if(adventureInfo!=null)
			{
				zoneInfo 									= adventureInfo.GetZone(MLPLevelManager.Instance.GetZoneForLevel(levelInfo.Id));
			}


			//Level 
			if(levelInfo.LevelSoundTrack!=null)
			{
				trackSound 								= levelInfo.LevelSoundTrack;
			}

			//Zone
			else if(zoneInfo!=null && zoneInfo.ZoneSoundTrack!=null)
			{
				trackSound 								= zoneInfo.ZoneSoundTrack;
			}

			//Adventure
			else if(adventureInfo!=null && adventureInfo.AdventureSoundTrack!=null)
			{
				trackSound 								= adventureInfo.AdventureSoundTrack;
			}
		}

		if(trackSound!=null)
		{
			Match3BoardGameLogic board 					= FindObjectOfType<Match3BoardGameLogic>();
			if(board!=null)
			{
				// The old track is stopped and destroyed before the new copy is made a child of
				// the board.
				if(CurrentSoundTrack!=null)
				{
					CurrentSoundTrack.Stop();
					Destroy(CurrentSoundTrack.gameObject);
				}

				CurrentSoundTrack 						= Instantiate(trackSound) as MLPSoundTrackStatusManager;
				CurrentSoundTrack.transform.parent 		= board.transform;
				CurrentSoundTrack.gameObject.SetActive(true);
			}
		}
	}


	/// <summary>
	/// Debug-only buttons along the top right, each a quarter of the screen wide and a sixteenth
	/// high, with Win at half width and Lose at three quarters. On 1080 by 1920 they sit at x 540
	/// and 810, y 120, each 270 by 120 pixels.
	/// </summary>
	protected virtual void OnGUI () {
		if(!DebugMode) {
			return;
		}
		
		GUIStyle style 				= new GUIStyle("box");
		style.fontSize 				= 16;
		
		GUIStyle styleButton 		= new GUIStyle("button");
		styleButton.fontSize 		= 30;
		

		//win level
		if(GUI.Button(new Rect(Screen.width/2, Screen.height/16, Screen.width/4, Screen.height/16), "Win Level", styleButton)) {
			// Win completes the win conditions outright; Lose raises the lose check directly.
			Match3BoardGameLogic.Instance.WinConditions.Complete();
		}
		//lose level 
		if(GUI.Button(new Rect(Screen.width/2+Screen.width/4, Screen.height/16, Screen.width/4, Screen.height/16), "Lose Level", styleButton)) {
			Match3BoardGameLogic.Instance.LoseConditions.RaiseOnLoseChecked();
		}
				
	}
}

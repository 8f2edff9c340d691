using System;
using UnityEngine;

/// <summary>
/// The logic of the board of a level: holds the board, its renderer, matches finder and the level's
/// win and lose conditions, and raises the events of the game's course.
/// </summary>
public class Match3BoardGameLogic : MonoBehaviour
{
	#region Events

	/// <summary>
	/// Raised when the game starts on the board.
	/// </summary>
	public static event Action OnStartGame;

	/// <summary>
	/// Raised when the game is started again on the board.
	/// </summary>
	public static event Action OnRestartGame;

	/// <summary>
	/// Raised when the level is won, before the extra actions (moves left turned into specials).
	/// </summary>
	public static event Action<WinExtraAction> OnWinExtraActions;

	/// <summary>
	/// Raised when the level has been won and its extra actions are done.
	/// </summary>
	public static event Action OnWinFinished;

	/// <summary>
	/// Raised when the level has been lost.
	/// </summary>
	public static event Action OnGameOver;

	/// <summary>
	/// Raised when the board has become stable (nothing falls or gets destroyed).
	/// </summary>
	public static event Action OnPostStableBoard;

	#endregion

	protected static Match3BoardGameLogic instance;

	public BoardData BoardData;
	public Match3BoardRenderer BoardRenderer;
	public AbstractMatchesFinder MatchesFinder;
	public AbstractWinCondition WinConditions;
	public AbstractLoseCondition LoseConditions;

	[HideInInspector]
	public LevelManager levelManager;

	[HideInInspector]
	public bool isPaused;

	[HideInInspector]
	public bool levelWon;

	protected bool isGameOver;

	protected bool isStarted;

	/// <summary>
	/// The level's board, as built from its prefab.
	/// </summary>
	protected GameObject levelInstance;

	/// <summary>
	/// False while the board does not answer the player's input.
	/// </summary>
	[HideInInspector]
	public bool boardEnabled = true;

	public static Match3BoardGameLogic Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// True once the level has been won or lost.
	/// </summary>
	public bool IsGameOver
	{
		get
		{
			return isGameOver;
		}
	}

	/// <summary>
	/// True once the game has started on the board.
	/// </summary>
	public bool IsStarted
	{
		get
		{
			return isStarted;
		}
	}

	protected virtual void Awake()
	{
		instance = this;
		if (BoardRenderer == null)
		{
			BoardRenderer = GetComponent<Match3BoardRenderer>();
		}
		AbstractLoseCondition.OnLoseChecked += HandleOnLoseChecked;
	}

	protected virtual void OnDestroy()
	{
		AbstractLoseCondition.OnLoseChecked -= HandleOnLoseChecked;
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Builds the board of the current level from its prefab.
	/// </summary>
	public virtual void LoadLevel()
	{
		if (levelInstance != null)
		{
			return;
		}
		if (levelManager == null)
		{
			levelManager = MLPLevelManager.Instance;
		}
		levelManager.LevelData = MLPLevelManager.Instance.GetLevelInfo(levelManager.CurrentChapter, levelManager.CurrentLevel);
		GameObject levelPrefab = levelManager.LoadLevel(levelManager.CurrentChapter, levelManager.CurrentLevel);
		levelInstance = (GameObject)Instantiate(levelPrefab);
		levelInstance.name = levelPrefab.name;
		levelInstance.transform.parent = transform;

		BoardData = levelInstance.GetComponentInChildren<BoardData>();
		MatchesFinder = levelInstance.GetComponentInChildren<AbstractMatchesFinder>();
		WinConditions = levelInstance.GetComponentInChildren<AbstractWinCondition>();
		LoseConditions = levelInstance.GetComponentInChildren<AbstractLoseCondition>();
		BoardRenderer.SetupBoard(BoardData);
	}

	/// <summary>
	/// Fills the board and starts the game.
	/// </summary>
	public virtual void StartGame()
	{
		if (isStarted)
		{
			return;
		}
		BoardRenderer.PopulateBoard();
		if (!HasMoves())
		{
			ShuffleBoard();
		}
		isStarted = true;
		if (OnStartGame != null)
		{
			OnStartGame();
		}
	}

	/// <summary>
	/// Plays the level again from its start.
	/// </summary>
	public virtual void Restart()
	{
		isGameOver = false;
		levelWon = false;
		isPaused = false;
		boardEnabled = true;
		if (OnRestartGame != null)
		{
			OnRestartGame();
		}
		TryCheckStableBoard();
	}

	/// <summary>
	/// Pauses or resumes the game on the board.
	/// </summary>
	public virtual void Pause(bool pause)
	{
		isPaused = pause;
	}

	/// <summary>
	/// Enables or disables the board (its input and its updates).
	/// </summary>
	public virtual void SetBoardEnabledState(bool enabled)
	{
		boardEnabled = enabled;
	}

	/// <summary>
	/// Gives more moves and time to the lose conditions (continue after a game over) and resumes the game.
	/// </summary>
	public virtual void UpdateConditions(int moves, int time)
	{
		MoveLoseCondition moveCondition = LoseConditions as MoveLoseCondition;
		if (moveCondition != null)
		{
			moveCondition.MovesLeft += moves;
		}
		TimeLoseCondition timeCondition = LoseConditions as TimeLoseCondition;
		if (timeCondition != null)
		{
			timeCondition.TimeLeft += time;
		}
		Restart();
	}

	/// <summary>
	/// Checks whether the board is stable and, if so, goes on with the game (matches, win and lose checks).
	/// </summary>
	public virtual void TryCheckStableBoard()
	{
		if (!isStarted || !Singleton<StabilityChecker>.Instance.IsStable())
		{
			return;
		}
		BoardRenderer.DropAndSpawnTiles();
		if (OnPostStableBoard != null)
		{
			OnPostStableBoard();
		}
		CheckGameOver();
		if (!isGameOver && !HasMoves() && !ShuffleBoard())
		{
			LoseConditions.RaiseOnLoseChecked();
		}
	}

	/// <summary>
	/// The player has made a move (a tap that destroyed tiles).
	/// </summary>
	public virtual void NewMove()
	{
		if (LoseConditions != null)
		{
			LoseConditions.NewMove();
		}
		MoveLoseCondition moveCondition = LoseConditions as MoveLoseCondition;
		Singleton<MLPAnalyticsManager>.Instance.TrackMove(moveCondition != null ? moveCondition.MovesLeft : -1);
	}

	/// <summary>
	/// Whether the player may play on the board now.
	/// </summary>
	public virtual bool CanPlay()
	{
		return isStarted && !isGameOver && !isPaused && boardEnabled && Singleton<StabilityChecker>.Instance.IsStable();
	}

	/// <summary>
	/// The level is won when no objective is left, else lost when the lose condition's limit is reached.
	/// </summary>
	protected virtual void CheckGameOver()
	{
		if (isGameOver)
		{
			return;
		}
		if (WinConditions != null && WinConditions.GetObjectivesLeft() == 0)
		{
			isGameOver = true;
			levelWon = true;
			if (OnWinExtraActions != null)
			{
				OnWinExtraActions(levelInstance.GetComponentInChildren<WinExtraAction>());
			}
			if (OnWinFinished != null)
			{
				OnWinFinished();
			}
		}
		else if (LoseConditions != null && LoseConditions.IsLost())
		{
			LoseConditions.RaiseOnLoseChecked();
		}
	}

	protected virtual void HandleOnLoseChecked(AbstractLoseCondition loseCondition)
	{
		if (isGameOver)
		{
			return;
		}
		isGameOver = true;
		levelWon = false;
		if (OnGameOver != null)
		{
			OnGameOver();
		}
	}

	/// <summary>
	/// Whether the player has a move: a match or a special tile on the board.
	/// </summary>
	public virtual bool HasMoves()
	{
		bool result = MatchesFinder.FindMatches();
		BoardData.ApplyActionToAll(delegate(Match3BoardPiece boardPiece) {
			result = result || (boardPiece.Tile != null && boardPiece.Tile.TileType != TileType.NORMAL);
		}, true);
		return result;
	}

	/// <summary>
	/// Shuffles the board when no match is left; false when no shuffle can give one.
	/// </summary>
	protected virtual bool ShuffleBoard()
	{
		BoardShuffleController shuffleController = GetComponent<BoardShuffleController>();
		return shuffleController != null && shuffleController.ShuffleBoard(BoardData, MatchesFinder);
	}
}

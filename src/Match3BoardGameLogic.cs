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

	protected virtual void Awake()
	{
		instance = this;
	}

	protected virtual void OnDestroy()
	{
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
		throw new NotImplementedException();
	}

	/// <summary>
	/// Fills the board and starts the game.
	/// </summary>
	public virtual void StartGame()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Plays the level again from its start.
	/// </summary>
	public virtual void Restart()
	{
		throw new NotImplementedException();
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
		throw new NotImplementedException();
	}

	/// <summary>
	/// Checks whether the board is stable and, if so, goes on with the game (matches, win and lose checks).
	/// </summary>
	public virtual void TryCheckStableBoard()
	{
		throw new NotImplementedException();
	}
}

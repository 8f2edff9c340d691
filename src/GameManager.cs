using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the game manager of a level scene: starts the level on the board and turns the board's
/// end of game into the game over events the HUD and the bosses listen to.
/// </summary>
public class GameManager : MonoBehaviour
{
	#region Events

	/// <summary>
	/// Raised when the level has been won.
	/// </summary>
	public static event Action OnGameOverWin;

	/// <summary>
	/// Raised when the level has been lost.
	/// </summary>
	public static event Action OnGameOverLose;

	/// <summary>
	/// Raised after each move with the moves left.
	/// </summary>
	public static event Action<int> OnRemainingMovesChanged;

	/// <summary>
	/// Raised when a pony (rescue tile) has been rescued.
	/// </summary>
	public static event Action<DefaultTile> OnPonyRescued;

	/// <summary>
	/// Raised when the score has changed.
	/// </summary>
	public static event Action<float> OnScoreUpdated;

	#endregion

	/// <summary>
	/// Debug mode: plays the level given by currentChapter/currentLevel and shows the debug buttons.
	/// </summary>
	public bool DebugMode = false;

	public int currentLevel = -1;
	public int currentChapter = -1;

	/// <summary>
	/// The sounds of the level, registered in the sound manager under their clip names.
	/// </summary>
	public List<AudioClip> LevelSounds = new List<AudioClip>();

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
		RegisterSounds();
		StartCoroutine(StartGame());
	}

	protected virtual void OnEnable()
	{
		Match3BoardGameLogic.OnWinFinished += HandleOnWinFinished;
		Match3BoardGameLogic.OnGameOver += HandleOnLoseFinished;
	}

	protected virtual void OnDisable()
	{
		Match3BoardGameLogic.OnWinFinished -= HandleOnWinFinished;
		Match3BoardGameLogic.OnGameOver -= HandleOnLoseFinished;
	}

	/// <summary>
	/// Loads the level on the board and starts it.
	/// </summary>
	protected virtual IEnumerator StartGame()
	{
		Match3BoardGameLogic.Instance.LoadLevel();
		Match3BoardGameLogic.Instance.StartGame();
		yield return null;
	}

	/// <summary>
	/// Registers the sounds of the level in the sound manager.
	/// </summary>
	protected virtual void RegisterSounds()
	{
		foreach (AudioClip clip in LevelSounds)
		{
			Singleton<SoundManager>.Instance.RegisterSound(new SoundEffect(clip), false);
		}
	}

	protected virtual void HandleOnNewMove()
	{
		MoveLoseCondition moveCondition = null;
		if (Match3BoardGameLogic.Instance != null)
		{
			moveCondition = Match3BoardGameLogic.Instance.LoseConditions as MoveLoseCondition;
		}

		if (moveCondition != null && OnRemainingMovesChanged != null)
		{
			OnRemainingMovesChanged(moveCondition.MovesLeft);
		}
	}

	protected virtual void HandleOnLoseFinished()
	{
		if (OnGameOverLose != null)
		{
			OnGameOverLose();
		}
	}

	protected virtual void HandleOnWinFinished()
	{
		if (OnGameOverWin != null)
		{
			OnGameOverWin();
		}
	}
}

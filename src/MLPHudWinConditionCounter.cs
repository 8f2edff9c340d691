/*
 * Base HUD counter for one win condition. It tracks how many objectives are left. When
 * goal-to-goal effects are enabled, it listens for tiles destroyed or removed on the board. Start
 * runs Init, which hooks events, reads the counter and draws the HUD. Subclasses fill in the empty
 * hooks UpdateHUD, SpawnGoalParticle and UpdateTextCondition. Tiles that belong to the goal and
 * are destroyed singly go to SpawnGoalParticle. Those destroyed together update the text directly.
 * Goal particles are switched off one second after the win-extra actions begin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MLPHudWinConditionCounter : MonoBehaviour
{
	protected const string GOAL_COMPLETED = "GoalCompleted";

	public AbstractWinCondition WinCondition;

	public Sprite imageWithoutOutline;

	public AudioClip ConditionCompletedSound;

	protected int counter;

	protected bool isGoalParticlesActives = true;

	public AbstractWinCondition Condition
	{
		get
		{
			return this.WinCondition;
		}
	}

	public int Counter
	{
		get
		{
			return this.counter;
		}
	}

	protected virtual void Init()
	{
		this.InitHUD(this.WinCondition);
		// Passing null keeps the assigned WinCondition and only refreshes counter from it.
		this.UpdateCounter(null);
		this.UpdateHUD(this.WinCondition, false);
	}

	protected virtual void Start()
	{
		this.Init();
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
		// Handlers are removed even when InitHUD never added them. Removing a handler that was not
		// added does nothing in C#.
		Match3BoardPiece.OnTileDestroyed -= new Action<Match3BoardPiece, DefaultTile>(this.HandleOnTileDestroyed);
		Match3BoardPiece.OnTileRemoved -= new Action<Match3BoardPiece, DefaultTile>(this.HandleOnTileRemoved);
		Match3BoardGameLogic.OnWinExtraActions -= new Action<WinExtraAction>(this.HandleOnWinExtraActions);
	}

	public virtual void HandleOnConditionUpdated(AbstractWinCondition winConditionUpdated, bool forceUpdateCondition = false)
	{
		// Updates for other conditions are ignored. A match replaces the stored condition before
		// the counter and HUD refresh.
		if (this.IsCorrectWinCondition(winConditionUpdated))
		{
			this.UpdateCounter(winConditionUpdated);
			this.UpdateHUD(this.WinCondition, forceUpdateCondition);
		}
	}

	protected virtual void InitHUD(AbstractWinCondition winCondition)
	{
		// Without the game manager, no board events are hooked and isGoalParticlesActives keeps
		// its default of true.
		if (MLPGameManager.Instance == null)
		{
			Debug.LogWarning("MLPGameManager.Instance IS NULL");
			return;
		}
		if (MLPGameManager.Instance.EnableGoalToGoal)
		{
			this.isGoalParticlesActives = true;
			Match3BoardPiece.OnTileDestroyed += new Action<Match3BoardPiece, DefaultTile>(this.HandleOnTileDestroyed);
			Match3BoardPiece.OnTileRemoved += new Action<Match3BoardPiece, DefaultTile>(this.HandleOnTileRemoved);
			Match3BoardGameLogic.OnWinExtraActions += new Action<WinExtraAction>(this.HandleOnWinExtraActions);
		}
		else
		{
			this.isGoalParticlesActives = false;
		}
	}

	protected virtual void LoadWinCondition()
	{
		if (this.WinCondition is CombinedWinCondition)
		{
			this.WinCondition = this.CheckCombinedWinCondition(this.WinCondition as CombinedWinCondition);
		}
		else
		{
			this.WinCondition = this.CheckConditionByType(this.WinCondition);
		}
	}

	public virtual bool IsCorrectWinCondition(AbstractWinCondition winCondition)
	{
		bool result = false;
		// A null on either side counts as no match.
		if (this.WinCondition != null && winCondition != null)
		{
			result = this.WinCondition.Equals(winCondition);
		}
		return result;
	}

	public virtual void UpdateCounter(AbstractWinCondition winCondition = null)
	{
		if (winCondition != null)
		{
			this.WinCondition = winCondition;
		}
		// If WinCondition is still null, counter keeps its old value.
		if (this.WinCondition != null)
		{
			this.counter = this.WinCondition.GetObjectivesLeft();
		}
	}

	public virtual void UpdateHUD(AbstractWinCondition winCondition, bool forceUpdate = false)
	{
	}

	/// <summary>
	/// Returns the first sub-condition that CheckConditionByType accepts. Here that is the first
	/// non-null one. An empty or missing list gives null.
	/// </summary>
	protected virtual AbstractWinCondition CheckCombinedWinCondition(CombinedWinCondition combCond)
	{
		AbstractWinCondition result = null;
		if (combCond != null)
		{
			List<AbstractWinCondition> conditions = combCond.Conditions;
			if (conditions != null)
			{
				bool found = false;
				for (int i = 0; i < conditions.Count; i++)
				{
					if (!found)
					{
						AbstractWinCondition abstractWinCondition = conditions[i];
						found = (this.CheckConditionByType(abstractWinCondition) != null);
						if (found)
						{
							result = abstractWinCondition;
						}
					}
				}
			}
		}
		return result;
	}

	protected virtual AbstractWinCondition CheckConditionByType(AbstractWinCondition cond)
	{
		AbstractWinCondition result = cond;
		return result;
	}

	protected virtual bool NeedToSpawnParticle(DefaultTile tile)
	{
		bool result = false;
		// A particle needs a goal tile that was destroyed singly while particles are active.
		if (this.WinCondition != null && this.WinCondition.IsTileBelong(tile) && !tile.isNotSingleDestroyed && this.isGoalParticlesActives)
		{
			result = true;
		}
		return result;
	}

	protected virtual void HandleOnWinExtraActions(WinExtraAction obj)
	{
		base.Invoke("DeactivateGoalParticles", 1f);
	}

	protected void DeactivateGoalParticles()
	{
		this.isGoalParticlesActives = false;
	}

	protected virtual void HandleOnTileRemoved(Match3BoardPiece boardPiece, DefaultTile tile)
	{
		// Removed tiles count toward a destroy-tile goal only when that goal has CheckRemove set.
		if (this.WinCondition is DestroyTileWinCondition && !(this.WinCondition as DestroyTileWinCondition).CheckRemove)
		{
			return;
		}
		this.GoalToWinConditions(tile);
	}

	protected virtual void HandleOnTileDestroyed(Match3BoardPiece boardPiece, DefaultTile tile)
	{
		if (tile.TileType == TileType.SPECIAL_BOX)
		{
			Debug.Log("Removing algo");
		}
		this.GoalToWinConditions(tile);
	}

	protected virtual void SpawnGoalParticle(DefaultTile tile)
	{
	}

	protected virtual void GoalToWinConditions(DefaultTile tile)
	{
		// A single tile that belongs to the goal while particles are off goes to neither branch,
		// so the counter text is not refreshed here.
		if (this.NeedToSpawnParticle(tile))
		{
			this.SpawnGoalParticle(tile);
		}
		else if (tile.isNotSingleDestroyed && this.WinCondition.IsTileBelong(tile))
		{
			this.UpdateTextCondition(this.WinCondition, false);
		}
	}

	protected virtual void UpdateTextCondition(AbstractWinCondition contition, bool oneByOne = false)
	{
	}
}

/*
 * Lays out and drives the HUD counters for the level's win conditions. Init reads the win and lose
 * conditions from Match3BoardGameLogic, flattens a combined win condition into a list, applies
 * level tweaks once, picks up to four slots in two rows of two, and instantiates a counter prefab
 * for each condition into those slots. BindEvents connects condition, rescue and score events,
 * whose handlers refresh every counter. Slot i of the parent list receives condition i, so the
 * order of the combined condition decides where each counter appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using P31.Utilities.Extensions;

/// <summary>
/// Links a win-condition counter type to the prefab built for it.
/// </summary>
[Serializable]
public class MLPHudWinConditionCounterData
{
	public MLPHudWinConditionCounterType type;
	public MLPHudWinConditionCounter prefab;
}

public class MLPHudWinConditionsController : MonoBehaviour
{
	public RectTransform upLayout;
	public RectTransform downLayout;
	public MLPHudWinConditionCounterSet countersSet;

	protected List<AbstractWinCondition> winConditions;
	protected AbstractLoseCondition loseCondition;

	protected List<GameObject> winConditionCountersParent;
	protected List<MLPHudWinConditionCounter> winConditionCounters;

	protected Dictionary<MLPHudWinConditionCounterType, MLPHudWinConditionCounterData> countersData;
	/// <summary>
	/// Guards the tweaks so a repeated Init doesn't apply them a second time.
	/// </summary>
	protected bool IsInitialized = false;

	public virtual void Init()
	{
		Match3BoardGameLogic match3BoardGameLogicInstance = Match3BoardGameLogic.Instance;

		MLPLevelData levelData = MLPLevelManager.Instance.GetCurrentLevelInfo();
				
		// Nothing is built when either the game logic or the current level info is missing.
		if (match3BoardGameLogicInstance != null && levelData != null)
		{
			AbstractWinCondition winCondition = match3BoardGameLogicInstance.WinConditions;
			loseCondition = match3BoardGameLogicInstance.LoseConditions;

			LoadCounters();

			LoadWinConditions(winCondition);

			if (!IsInitialized)
			{
				IsInitialized = true;

				TweakWinConditions();
			}

			ShowWinConditions(winConditions.Count);

			InitCounters();
		}
		else
		{
			Debug.LogWarning("match3BoardGameLogicInstance is null");
		}
	}

	public virtual void BindEvents()
	{
		AbstractWinCondition.OnConditionUpdated += HandleOnConditionUpdated;
		GameManager.OnPonyRescued += HandleOnPonyRescued;
		GameManager.OnScoreUpdated += HandleOnScoreUpdated;
	}

	public virtual void UnBindEvents()
	{
		AbstractWinCondition.OnConditionUpdated -= HandleOnConditionUpdated;
		GameManager.OnPonyRescued -= HandleOnPonyRescued;
		GameManager.OnScoreUpdated -= HandleOnScoreUpdated;
	}

	public virtual void HandleOnScoreUpdated(float score)
	{
		if (winConditionCounters != null)
		{
			for (int i = 0, winConditionsCount = winConditionCounters.Count; i < winConditionsCount; i++)
			{
				var winConditionCounter = winConditionCounters[i];
				// Counter i is paired with winConditions[i], so the counters list has to keep the
				// same order as the conditions.
				winConditionCounter.UpdateHUD(winConditions[i], false);
			}
		}
	}

	public virtual void HandleOnConditionUpdated(AbstractWinCondition winCondition, bool forceUpdateCondition = false)
	{
		if (winConditionCounters != null)
		{
			for (int i = 0, winConditionsCount = winConditionCounters.Count; i < winConditionsCount; i++)
			{
				var winConditionCounter = winConditionCounters[i];

				// Every counter gets the updated condition and the force flag; the controller does
				// not filter by condition.
				winConditionCounter.HandleOnConditionUpdated(winCondition, forceUpdateCondition);
			}
		}
	}

	public virtual void HandleOnPonyRescued(DefaultTile tileRescued)
	{
		if (winConditionCounters != null)
		{
			for (int i = 0, winConditionsCount = winConditionCounters.Count; i < winConditionsCount; i++)
			{
				var winConditionCounter = winConditionCounters[i];
				winConditionCounter.UpdateHUD(winConditions[i], false);
			}
		}
	}

	protected virtual void LoadCounters()
	{
		countersData = new Dictionary<MLPHudWinConditionCounterType, MLPHudWinConditionCounterData>();

		if (countersSet != null && countersSet.counters != null && countersSet.counters.Length > 0)
		{
			foreach (var counter in countersSet.counters)
			{
				// Add throws on a counter type listed twice in the set.
				countersData.Add(counter.type, counter);
			}
		}
	}

	protected virtual void LoadWinConditions(AbstractWinCondition mainWinCondition)
	{
		winConditions = new List<AbstractWinCondition>();

		winConditionCountersParent = new List<GameObject>();

		if (mainWinCondition != null)
		{
			if (mainWinCondition is CombinedWinCondition)
			{
				var combinedWinCondition = (CombinedWinCondition)mainWinCondition;

				// The combined condition's own list is used, not a copy, so the HUD indexes the
				// same ordered list the game logic holds.
				winConditions = combinedWinCondition.Conditions;
			}
			else
			{
				winConditions.Add(mainWinCondition);
			}
		}
	}

	protected virtual void TweakWinConditions()
	{
		MLPLevelData levelData = MLPLevelManager.Instance.GetCurrentLevelInfo();

		if (levelData != null)
		{
			var winConditions = MLPTweakManager.Instance.GetLevelTweakWinConditions(levelData.Id.ToString());

			if (this.winConditions != null && winConditions != null && winConditions.Count > 0)
			{
				for (int i = 0, winConditionsCount = winConditions.Count; i < winConditionsCount; i++)
				{
					var tweak = winConditions[i];

					// A tweak targets one condition by Index; out-of-range indexes and Count zero
					// or less are skipped. With two conditions, a tweak with Index 1 and Count 20
					// calls Tweak(20) on the second.
					if (tweak != null && tweak.Index >= 0 && tweak.Index < this.winConditions.Count)
					{
						AbstractWinCondition curWinCondition = this.winConditions[tweak.Index];
						
						if (tweak.Count > 0)
						{
							curWinCondition.Tweak(tweak.Count);
						}
					}
				}
			}
		}
	}

	protected virtual void ShowWinConditions(int winConditionsCount)
	{
		// Example: three conditions show the upper left, upper right and lower left slots, giving
		// parents [up0, up1, down0]. Zero or more than four conditions hide both rows and leave
		// the parent list empty, so no counters are built.
		bool upLayoutShow = true;
		bool downLayoutShow = false;
		bool upLayoutRightShow = false;
		bool downLayoutRightShow = false;

		switch (winConditionsCount)
		{
		case 1:
			break;
		case 2:
			upLayoutRightShow = true;
			break;
		case 3:
			downLayoutShow = true;
			upLayoutRightShow = true;
			break;
		case 4:
			downLayoutShow = true;
			upLayoutRightShow = true;
			downLayoutRightShow = true;
			break;
		default:
			upLayoutShow = false;
			downLayoutShow = false;
			upLayoutRightShow = false;
			downLayoutRightShow = false;
			break;
		}
		
		// A row needs at least two child slots; a row with fewer is hidden even when its flag asks
		// for it.
		if (upLayout != null && upLayoutShow && upLayout.transform.childCount > 1)
		{
			// Old counters in both slots are destroyed before reuse, so a repeated Init doesn't
			// stack new counters on them.
			DestroyChildren(upLayout.transform.GetChild(0));
			DestroyChildren(upLayout.transform.GetChild(1));
			
			upLayout.gameObject.SetActive(true);
			upLayout.transform.GetChild(0).gameObject.SetActive(true);
			upLayout.transform.GetChild(1).gameObject.SetActive(upLayoutRightShow);
			
			winConditionCountersParent.Add(upLayout.transform.GetChild(0).gameObject);
			
			if (upLayoutRightShow)
			{
				winConditionCountersParent.Add(upLayout.transform.GetChild(1).gameObject);
			}
		}
		else if (upLayout != null)
		{
			upLayout.gameObject.SetActive(false);
		}
		
		if (downLayout != null && downLayoutShow && downLayout.transform.childCount > 1)
		{
			DestroyChildren(downLayout.transform.GetChild(0));
			DestroyChildren(downLayout.transform.GetChild(1));
			
			downLayout.gameObject.SetActive(true);
			downLayout.transform.GetChild(0).gameObject.SetActive(true);
			downLayout.transform.GetChild(1).gameObject.SetActive(downLayoutRightShow);

			winConditionCountersParent.Add(downLayout.transform.GetChild(0).gameObject);
			
			if (downLayoutRightShow)
			{
				winConditionCountersParent.Add(downLayout.transform.GetChild(1).gameObject);
			}
		}
		else if (downLayout != null)
		{
			downLayout.gameObject.SetActive(false);
		}
	}

	protected virtual void InitCounters()
	{
		if (winConditions != null && winConditions.Count > 0
		    && winConditionCountersParent != null && winConditionCountersParent.Count > 0 
		    && countersData != null)
		{
			winConditionCounters = new List<MLPHudWinConditionCounter>();

			// Builds as many counters as the smaller of the condition count and the slot count,
			// pairing each condition with the slot at the same index.
			for (int i = 0, condCountersCount = Math.Min(winConditions.Count, winConditionCountersParent.Count); i < condCountersCount; i++)
			{
				var condition = winConditions[i];
				var counterParent = winConditionCountersParent[i];

				MLPHudWinConditionCounter counterToBuild = null;
				MLPHudWinConditionCounterType counterType = MLPHudWinConditionCounterType.None;
				// Type checks run in order and the first match wins; a condition matching none
				// stays None and is shown only if the set has a None prefab.
				if (condition is RemoveTileWinCondition)
				{
					counterType = MLPHudWinConditionCounterType.RemoveTile;
				}
				else if (condition is RemoveTilePrefabWinCondition)
				{
					counterType = MLPHudWinConditionCounterType.RemoveTilePrefab;
				}
				else if (condition is DestroyBoardPieceLayerWinCondition)
				{
					counterType = MLPHudWinConditionCounterType.DestroyBoardPieceLayer;
				}
				else if (condition is DestroyTileWinCondition)
				{
					counterType = MLPHudWinConditionCounterType.DestroyTile;
				}
				else if (condition is DestroyTileLayerWinCondition)
				{
					counterType = MLPHudWinConditionCounterType.DestroyTileLayer;
				}
				else if (condition is DestroyTilePrefabWinCondition)
				{
					counterType = MLPHudWinConditionCounterType.DestroyTilePrefab;
				}
				else if (condition is RescueWinCondition)
				{
					counterType = MLPHudWinConditionCounterType.Rescue;
				}
				else if (condition is ScoreWinCondition)
				{
					counterType = MLPHudWinConditionCounterType.Score;
				}
				else if (condition is DestroyLayerWinCondition)
				{
					counterType = MLPHudWinConditionCounterType.DestroyLayer;
				}

				if (countersData.ContainsKey(counterType))
				{
					counterToBuild = countersData[counterType].prefab;
				}

				if (counterToBuild != null)
				{
					var counter = (MLPHudWinConditionCounter)Instantiate(counterToBuild);
					counter.WinCondition = condition;

					// The counter is moved to the slot's position first, then parented; for a
					// RectTransform the zero offsets and unit scale then fit it to the slot.
					counter.transform.position = counterParent.transform.position;

					var counterRectTrans = counter.GetComponent<RectTransform>();
					if (counterRectTrans != null)
					{
						counterRectTrans.SetParent(counterParent.transform);
						counterRectTrans.offsetMin = new Vector2(0, 0);
                        counterRectTrans.offsetMax = new Vector2(0, 0);
						counterRectTrans.localScale = new Vector3(1f, 1f, 1f);
                    }
					else
					{
						counter.transform.parent = counterParent.transform;
					}
					winConditionCounters.Add(counter);
				}
			}
		}
	}

	protected void DestroyChildren(Transform transformToClean)
	{
		// Null or empty transforms are left untouched; otherwise every child game object is
		// destroyed, from the last index to the first.
		if (transformToClean != null && transformToClean.childCount > 0)
		{
			for (int i = transformToClean.childCount - 1; i >= 0; i--)
			{
				Destroy(transformToClean.GetChild(i).gameObject);
			}
		}
	}
}

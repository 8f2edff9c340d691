/*
 * Drives the HUD counter for the level's lose condition, which is a moves, rescue or time counter.
 * Init reads the condition from Match3BoardGameLogic, builds a type-to-prefab lookup from
 * countersSet, applies level tweaks once, activates the moves or time container and instantiates
 * one counter prefab under it. After that the counter is refreshed by the moves-changed and
 * time-over events wired in BindEvents, and every frame in Update while the condition is
 * time-based. The handlers work on the activeCounter and loseCondition that Init sets.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using P31.Utilities.Extensions;

/// <summary>
/// Pairs a lose-condition counter type with the prefab to instantiate for it; entries come from
/// countersSet.
/// </summary>
[Serializable]
public class MLPHudLoseConditionCounterData
{
	public MLPHudLoseConditionCounterType type;
	public MLPHudLoseConditionCounter prefab;
}

public class MLPHudLoseConditionsController : MonoBehaviour
{
	public GameObject movesCounter;
	public GameObject timeCounter;
	public MLPHudLoseConditionCounterSet countersSet;

	protected GameObject activeCounterParent;
	protected MLPHudLoseConditionCounter activeCounter;

	protected AbstractLoseCondition loseCondition;

	protected Dictionary<MLPHudLoseConditionCounterType, MLPHudLoseConditionCounterData> countersData;
	/// <summary>
	/// Set on the first Init so tweaks reach the lose condition only once, even if Init is called
	/// again.
	/// </summary>
	protected bool IsInitialized = false;

	public void Init()
	{
		loseCondition = Match3BoardGameLogic.Instance.LoseConditions;

		LoadCounters();

		if (!IsInitialized)
		{
			IsInitialized = true;
			
			TweakLoseConditions();
		}

		ShowLoseConditions();

		InitCounters();
	}

	private void Update()
	{
		// Time counters are refreshed every frame; other counters change only through the event
		// handlers.
		if (loseCondition != null && loseCondition is TimeLoseCondition)
			activeCounter.UpdateHUD(loseCondition);
	}

	public virtual void BindEvents()
	{
		GameManager.OnRemainingMovesChanged += HandleOnRemainingMovesChanged;
		TimeLoseCondition.OnTimeOver += HandleOnTimeOver;
	}

	public virtual void UnBindEvents()
	{
		GameManager.OnRemainingMovesChanged -= HandleOnRemainingMovesChanged;
		TimeLoseCondition.OnTimeOver -= HandleOnTimeOver;
	}

	public virtual void HandleOnRemainingMovesChanged(int remainingMoves)
	{
		if (activeCounter != null && activeCounter is MLPHudLoseConditionCounter)
			activeCounter.UpdateHUD(loseCondition);
	}

	public virtual void HandleOnTimeUpdated(TimeLoseCondition timeLoseCondition)
	{
		// Events from any time condition other than the one this HUD shows are ignored.
		if (timeLoseCondition.Equals(loseCondition))
		{
			activeCounter.UpdateHUD(loseCondition);
		}
	}
	
	public virtual void HandleOnTimeOver(TimeLoseCondition timeLoseCondition)
	{
		if (timeLoseCondition.Equals(loseCondition))
		{
			activeCounter.UpdateHUD(loseCondition);
		}
	}

	protected virtual void LoadCounters()
	{
		countersData = new Dictionary<MLPHudLoseConditionCounterType, MLPHudLoseConditionCounterData>();

		if (countersSet != null && countersSet.counters != null && countersSet.counters.Length > 0)
		{
			foreach (var counter in countersSet.counters)
			{
				// Dictionary.Add throws if the set lists the same counter type twice.
				countersData.Add(counter.type, counter);
			}
		}
	}

	protected virtual void TweakLoseConditions()
	{
		MLPLevelData levelData = MLPLevelManager.Instance.GetCurrentLevelInfo();

		if (levelData != null)
		{
			var loseConditions = MLPTweakManager.Instance.GetLevelTweakLoseConditions(levelData.Id.ToString());
			
			if (loseCondition != null && loseConditions != null && loseConditions.Count > 0)
			{
				// Each tweak with a positive Count is applied to the single lose condition in list
				// order; tweaks with Count zero or less are skipped.
				for (int i = 0, loseConditionsCount = loseConditions.Count; i < loseConditionsCount; i++)
				{
					var tweak = loseConditions[i];

					AbstractLoseCondition curLoseCondition = loseCondition;

					if (tweak.Count > 0)
					{
						curLoseCondition.Tweak(tweak.Count);
					}
				}
			}
		}
	}

	protected virtual void ShowLoseConditions()
	{
		if (loseCondition != null)
		{
			// Rescue conditions reuse the moves container. When the condition is neither moves,
			// rescue nor time, both containers are hidden and the time container still becomes the
			// parent.
			bool showMoveCounter = loseCondition is MoveLoseCondition || loseCondition is RescueLoseCondition;
			bool showTimeCounter = loseCondition is TimeLoseCondition;

			movesCounter.SetActive(showMoveCounter);
			timeCounter.SetActive(showTimeCounter);
			
			activeCounterParent = showMoveCounter ? movesCounter : timeCounter;
		}
	}

	protected virtual void InitCounters()
	{
		if (loseCondition != null && countersData != null)
		{
			MLPHudLoseConditionCounter counterToBuild = null;
			string counterName = string.Empty;
			MLPHudLoseConditionCounterType counterType = MLPHudLoseConditionCounterType.None;
			// Rescue is tested before moves, and the first matching check sets the type; an
			// unmatched condition stays None and gets a counter only if the set has a None entry.
			if (loseCondition is RescueLoseCondition)
			{
				counterType = MLPHudLoseConditionCounterType.Rescue;
			}
			else if (loseCondition is MoveLoseCondition)
			{
				counterType = MLPHudLoseConditionCounterType.Moves;
			}
			else if (loseCondition is TimeLoseCondition)
			{
				counterType = MLPHudLoseConditionCounterType.Timer;
			}
				
			if (countersData.ContainsKey(counterType))
			{
				counterToBuild = countersData[counterType].prefab;
			}

			// On a repeated Init the existing counter is refreshed and no second one is built.
			if (activeCounter != null)
				activeCounter.UpdateHUD(loseCondition);

			if (counterToBuild != null && activeCounter == null)
			{
				activeCounter = Instantiate(counterToBuild) as MLPHudLoseConditionCounter;
				activeCounter.LoseCondition = loseCondition;

				var counterRectTrans = activeCounter.GetComponent<RectTransform>();
				if (counterRectTrans != null)
				{
					// Zero offsetMin and offsetMax put the counter's edges exactly on its anchors
					// inside the container.
					counterRectTrans.SetParent(activeCounterParent.transform);
					counterRectTrans.offsetMin = new Vector2(0, 0);
					counterRectTrans.offsetMax = new Vector2(0, 0);
					counterRectTrans.localScale = new Vector3(1f, 1f, 0);
				}
				else
				{
					activeCounter.transform.parent = activeCounterParent.transform;
				}
				
				activeCounter.transform.position = activeCounterParent.transform.position;
			}
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// The HUD counter prefab for each kind of win condition.
/// </summary>
[Serializable]
public class MLPHudWinConditionCounterSet : ScriptableObject
{
	public MLPHudWinConditionCounterData[] counters;
}

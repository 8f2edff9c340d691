using System;
using UnityEngine;

/// <summary>
/// The HUD counter prefab for each kind of lose condition.
/// </summary>
[Serializable]
public class MLPHudLoseConditionCounterSet : ScriptableObject
{
	public MLPHudLoseConditionCounterData[] counters;
}

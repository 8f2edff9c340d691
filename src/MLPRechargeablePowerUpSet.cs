using UnityEngine;

/// <summary>
/// The rechargeable power-ups (and bosses) a level can declare.
/// </summary>
public class MLPRechargeablePowerUpSet : ScriptableObject
{
	public MLPRechargeablePowerUpData[] PowerUps;

	/// <summary>
	/// Gets the prefab of the rechargeable power-up with that id, or null.
	/// </summary>
	public MLPRechargeablePowerUp GetPowerUpById(string id)
	{
		MLPRechargeablePowerUp result = null;
		if (PowerUps != null && id != null)
		{
			for (int i = 0; i < PowerUps.Length; i++)
			{
				if (PowerUps[i] != null && id.Equals(PowerUps[i].Id))
				{
					result = PowerUps[i].Prefab;
					break;
				}
			}
		}
		return result;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the power ups of a level: which ones are available, how many the player has, and the one in use.
/// </summary>
public abstract class PowerUpProvider : MonoBehaviour
{
	/// <summary>
	/// The power up selected and in use (null if none).
	/// </summary>
	[HideInInspector]
	public BasicPowerUp currentPowerUp;

	/// <summary>
	/// The prefabs of the power ups available in the level.
	/// </summary>
	public List<BasicPowerUp> PowerUpsAvaiables = new List<BasicPowerUp>();

	/// <summary>
	/// How many of each power up (by id) the player has.
	/// </summary>
	public Dictionary<string, int> PowerUpsCount = new Dictionary<string, int>();

	protected virtual void Start()
	{
		Init();
	}

	protected virtual void OnEnable()
	{
		BasicPowerUp.OnUsingPowerUp += HandleOnUsingPowerUp;
	}

	protected virtual void OnDisable()
	{
		BasicPowerUp.OnUsingPowerUp -= HandleOnUsingPowerUp;
	}

	/// <summary>
	/// Counts the power ups the player has of each available power up.
	/// </summary>
	protected virtual void Init()
	{
		PowerUpsCount = new Dictionary<string, int>();
		if (PowerUpsAvaiables != null)
		{
			foreach (BasicPowerUp powerUp in PowerUpsAvaiables)
			{
				if (powerUp != null && !PowerUpsCount.ContainsKey(powerUp.id))
				{
					PowerUpsCount.Add(powerUp.id, GetPowerUpsAvaiables(powerUp.id));
				}
			}
		}
	}

	/// <summary>
	/// How many power ups of this id the player has.
	/// </summary>
	protected abstract int GetPowerUpsAvaiables(string id);

	/// <summary>
	/// A power up in use costs one of its kind.
	/// </summary>
	protected virtual void HandleOnUsingPowerUp(BasicPowerUp powerUp)
	{
		if (PowerUpsCount.ContainsKey(powerUp.id) && PowerUpsCount[powerUp.id] > 0)
		{
			PowerUpsCount[powerUp.id]--;
		}
	}

	public bool ContainsPowerUp(string id)
	{
		return GetPowerUpPrefab<BasicPowerUp>(id) != null;
	}

	/// <summary>
	/// The prefab of the available power up of this id (null if the level has none).
	/// </summary>
	public T GetPowerUpPrefab<T>(string id) where T : BasicPowerUp
	{
		if (PowerUpsAvaiables != null)
		{
			foreach (BasicPowerUp powerUp in PowerUpsAvaiables)
			{
				if (powerUp != null && powerUp.id == id)
				{
					return powerUp as T;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Selects the power up of this id: it is created and starts to be used.
	/// </summary>
	public virtual void SelectPowerUp(string id)
	{
		BasicPowerUp prefab = GetPowerUpPrefab<BasicPowerUp>(id);
		if (prefab != null)
		{
			currentPowerUp = (BasicPowerUp)Instantiate(prefab);
			currentPowerUp.StartUsingPowerUP();
		}
	}

	/// <summary>
	/// Cancels the power up selected (it is destroyed).
	/// </summary>
	public virtual void CancelCurrentPowerUp()
	{
		if (currentPowerUp != null)
		{
			currentPowerUp.CancelUsingPowerUp();
		}
	}
}

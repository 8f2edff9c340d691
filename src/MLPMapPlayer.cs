using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's mark on the adventure map: stands on the base of the current level and walks to the next one.
/// </summary>
public class MLPMapPlayer : MonoBehaviour
{
	public static event Action<MLPMapPlayer, MLPMapBase> OnArriveToMapBase;

	/// <summary>
	/// Walking speed, in map units per second.
	/// </summary>
	public float Speed = 4f;

	/// <summary>
	/// On arrival, the level of the base is shown (its level info popup).
	/// </summary>
	public bool MustShowActualLevel;

	public MLPMapBase CurrentMapBase { get; protected set; }

	#region Movement

	public void TeleportToMapBase(MLPMapBase mapBase)
	{
		if (mapBase != null)
		{
			StopAllCoroutines();
			CurrentMapBase = mapBase;
			transform.position = mapBase.transform.position;
		}
	}

	public void MoveToMapBase(MLPMapBase mapBase, bool mustShowActualLevel)
	{
		if (mapBase != null)
		{
			MustShowActualLevel = mustShowActualLevel;
			StopAllCoroutines();
			StartCoroutine(MoveCoroutine(mapBase));
		}
	}

	protected IEnumerator MoveCoroutine(MLPMapBase mapBase)
	{
		Vector3 target = mapBase.transform.position;
		while (transform.position != target)
		{
			transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
			yield return null;
		}

		BlockBase(false);
		CurrentMapBase = mapBase;
		Notify();
	}

	#endregion

	#region Base

	/// <summary>
	/// While blocked, the base the player stands on can't be tapped.
	/// </summary>
	public void BlockBase(bool block)
	{
		if (CurrentMapBase != null)
		{
			Collider2D baseCollider = CurrentMapBase.GetComponent<Collider2D>();
			if (baseCollider != null)
			{
				baseCollider.enabled = !block;
			}
		}
	}

	/// <summary>
	/// Tells that the player is on its current base.
	/// </summary>
	public void Notify()
	{
		if (OnArriveToMapBase != null)
		{
			OnArriveToMapBase(this, CurrentMapBase);
		}
	}

	public int GetCurrentLevelID()
	{
		int levelId = -1;
		if (CurrentMapBase != null)
		{
			levelId = CurrentMapBase.LevelId;
		}
		else
		{
			levelId = Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId();
		}
		return levelId;
	}

	#endregion
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every tile of the board.
/// </summary>
public class DefaultTile : MonoBehaviour
{
	/// <summary>
	/// Raised when a tile starts to be removed from the board (the bool tells whether it is destroyed too).
	/// </summary>
	public static event Action<DefaultTile, bool> OnStartTileRemove;

	[SerializeField]
	protected TileType tileType;

	[SerializeField]
	protected TileColorType tileColor;

	/// <summary>
	/// Index of this tile's prefab in the level's tiles data.
	/// </summary>
	[HideInInspector]
	public int typeID;

	public GameObject destroyEffectPrefab;

	[HideInInspector]
	public AbstractDestroyTileEffect destroyEffect;

	public bool useDestroyEffect = true;

	public AudioClip spawnSound;

	/// <summary>
	/// Whether the tile may be moved when the board is shuffled.
	/// </summary>
	public bool CanBeMovedOnReshuffle = true;

	/// <summary>
	/// Set when the tile is destroyed as a part of a group (combined), not on its own.
	/// </summary>
	[HideInInspector]
	public bool isNotSingleDestroyed;

	[HideInInspector]
	public Transform cachedTransform;

	[SerializeField]
	protected bool isDestructible = true;

	protected bool isDestroying;

	public TileType TileType
	{
		get
		{
			return tileType;
		}
	}

	public TileColorType TileColor
	{
		get
		{
			return tileColor;
		}
		set
		{
			tileColor = value;
		}
	}

	public bool IsDestructible
	{
		get
		{
			return isDestructible;
		}
		set
		{
			isDestructible = value;
		}
	}

	public bool IsDestroying
	{
		get
		{
			return isDestroying;
		}
	}

	public Match3BoardPiece BoardPiece { get; set; }

	public BoardData Board { get; set; }

	public Match3BoardRenderer BoardRenderer { get; set; }

	/// <summary>
	/// Caches the components of the tile.
	/// </summary>
	public virtual void InitComponent()
	{
		cachedTransform = transform;
	}

	/// <summary>
	/// Sets the tile up on its board piece.
	/// </summary>
	public virtual void InitTile()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Detaches the tile from its board piece (it is moved by an animation).
	/// </summary>
	public virtual void StartDetach()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Ends the detaching of the tile.
	/// </summary>
	public virtual void EndDetach()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Destroys the tile, with its destroy effect.
	/// </summary>
	public virtual void Destroy()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The tiles the destruction of this tile affects.
	/// </summary>
	public virtual List<DefaultTile> GetAffectedTiles(int depth)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Plays a sound of the tile.
	/// </summary>
	public void PlaySoundEffect(AudioClip sound)
	{
		if (sound != null)
		{
			Singleton<SoundManager>.Instance.Play(sound);
		}
	}
}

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
		isDestroying = false;
		name = string.Format("[{0},{1}] {2} {3}", BoardPiece.BoardPosition.row, BoardPiece.BoardPosition.col, tileColor, tileType);
	}

	/// <summary>
	/// Detaches the tile from its board piece (it is moved by an animation).
	/// </summary>
	public virtual void StartDetach()
	{
		if (BoardPiece != null && BoardPiece.Tile == this)
		{
			BoardPiece.Tile = null;
		}
	}

	/// <summary>
	/// Ends the detaching of the tile.
	/// </summary>
	public virtual void EndDetach()
	{
		BoardPiece = null;
	}

	/// <summary>
	/// Destroys the tile, with its destroy effect.
	/// </summary>
	public virtual void Destroy()
	{
		if (isDestroying || !isDestructible)
		{
			return;
		}
		RemoveTile();
	}

	/// <summary>
	/// A special tile goes off: it raises its combo, then is destroyed with the tiles it affects
	/// (special tiles among them go off in turn).
	/// </summary>
	protected void GoOff(Action<DefaultTile> onComboRaised)
	{
		if (isDestroying || !isDestructible)
		{
			return;
		}
		List<DefaultTile> affectedTiles = GetAffectedTiles(0);
		if (onComboRaised != null)
		{
			onComboRaised(this);
		}
		RemoveTile();
		foreach (DefaultTile tile in affectedTiles)
		{
			if (tile != this && tile != null)
			{
				tile.Destroy();
			}
		}
	}

	/// <summary>
	/// Takes the tile off its board piece and destroys it, with its destroy effect.
	/// </summary>
	void RemoveTile()
	{
		isDestroying = true;

		Match3BoardPiece boardPiece = BoardPiece;
		if (boardPiece != null && boardPiece.Tile == this)
		{
			boardPiece.Tile = null;
		}
		if (OnStartTileRemove != null)
		{
			OnStartTileRemove(this, true);
		}
		if (boardPiece != null)
		{
			boardPiece.RaiseOnTileDestroyed(this);
		}

		if (destroyEffect != null && useDestroyEffect)
		{
			destroyEffect.DestroyTile(this, delegate(AbstractDestroyTileEffect effect, DefaultTile tile) {
				UnityEngine.Object.Destroy(tile.gameObject);
			});
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// The tiles the destruction of this tile affects: the tile itself, and what a special tile destroys with it.
	/// </summary>
	public virtual List<DefaultTile> GetAffectedTiles(int depth)
	{
		List<DefaultTile> result = new List<DefaultTile>();
		result.Add(this);
		return result;
	}

	/// <summary>
	/// The tiles on the board pieces at the given offsets (rows, columns) from this tile's, this tile first.
	/// </summary>
	protected List<DefaultTile> GetTilesAround(int fromRow, int toRow, int fromCol, int toCol)
	{
		List<DefaultTile> result = new List<DefaultTile>();
		result.Add(this);
		for (int row = fromRow; row <= toRow; row++)
		{
			for (int col = fromCol; col <= toCol; col++)
			{
				Match3BoardPiece boardPiece = Board.GetBoardPiece(BoardPiece.BoardPosition.row + row, BoardPiece.BoardPosition.col + col);
				if (boardPiece != null && boardPiece.Tile != null && boardPiece.Tile != this && !boardPiece.Tile.IsDestroying)
				{
					result.Add(boardPiece.Tile);
				}
			}
		}
		return result;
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

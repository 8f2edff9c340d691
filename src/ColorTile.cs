using System;
using UnityEngine;

/// <summary>
/// A normal coloured tile.
/// </summary>
public class ColorTile : DefaultTile
{
	public const string TRIGGER_TAP_FAIL = "tapFail";
	public const string TRIGGER_HIGHLIGHT = "highlight";
	public const string TRIGGER_STOP_HIGHLIGHT = "stopHighlight";
	public const string INT_INNER_IMAGE = "innerImage";

	/// <summary>
	/// The kind of special tile a match of this tile would create, shown inside it (NORMAL: none).
	/// </summary>
	[HideInInspector]
	public TileType InnerImage = TileType.NORMAL;

	[HideInInspector]
	public bool IsHighlighted;

	/// <summary>
	/// Shows that the tile was tapped without a match.
	/// </summary>
	public virtual void TapFail()
	{
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null)
		{
			animator.SetTrigger(TRIGGER_TAP_FAIL);
		}
	}

	/// <summary>
	/// Highlights the tile (a hint of a possible match).
	/// </summary>
	public virtual void Hightlight()
	{
		SetHighlight(true);
	}

	/// <summary>
	/// Stops the highlight of the tile.
	/// </summary>
	public virtual void StopHighlight()
	{
		SetHighlight(false);
	}

	protected void SetHighlight(bool highlight)
	{
		IsHighlighted = highlight;
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null)
		{
			animator.SetTrigger(highlight ? TRIGGER_HIGHLIGHT : TRIGGER_STOP_HIGHLIGHT);
		}
	}

	/// <summary>
	/// Shows inside the tile the kind of special tile its match would create.
	/// </summary>
	public virtual void ChangeInnerImage(TileType tileType)
	{
		InnerImage = tileType;
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null)
		{
			animator.SetInteger(INT_INNER_IMAGE, (int)tileType);
		}
	}
}

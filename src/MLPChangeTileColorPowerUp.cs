using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Power up that changes the colour of a tile to a colour the player selects.
/// </summary>
public class MLPChangeTileColorPowerUp : MLPTilePowerUp
{
	/// <summary>
	/// The HUD colour selector: a button for each colour, named after it.
	/// </summary>
	[HideInInspector]
	public Transform ColorSelector;

	protected TileColorType selectedColor;

	public void HideColorSelector()
	{
		if (ColorSelector != null)
		{
			ColorSelector.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Makes the power up ready to be used: it waits for the tile to aim at.
	/// </summary>
	public void ActivatePowerUp()
	{
		targetTile = null;
	}

	/// <summary>
	/// The player aims at a tile: the colours it may take are offered.
	/// </summary>
	public override void TapTile(DefaultTile tile)
	{
		if (IsRunning || tile == null || tile.BoardPiece == null || tile.TileType != TileType.NORMAL || ColorSelector == null)
		{
			return;
		}
		targetTile = tile;
		List<TileColorType> colors = tile.Board.Provider.GetAvaiableColors(TileType.NORMAL);
		foreach (Button button in ColorSelector.GetComponentsInChildren<Button>(true))
		{
			TileColorType color = (TileColorType)Enum.Parse(typeof(TileColorType), button.name);
			button.gameObject.SetActive(color != tile.TileColor && colors.Contains(color));
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(delegate { SelectColor(color); });
		}
		ColorSelector.gameObject.SetActive(true);
	}

	/// <summary>
	/// The player selects the new colour of the tile aimed at.
	/// </summary>
	public void SelectColor(TileColorType color)
	{
		if (IsRunning || targetTile == null)
		{
			return;
		}
		HideColorSelector();
		selectedColor = color;
		affectedTiles = new List<DefaultTile>();
		effectPosition = targetTile.transform;
		StartPowerUpEffects();
	}

	/// <summary>
	/// The tile is replaced by a tile of the same type in the selected colour.
	/// </summary>
	protected override void ApplyPowerUp()
	{
		if (targetTile != null && targetTile.BoardPiece != null)
		{
			Match3BoardGameLogic.Instance.BoardRenderer.SpawnSpecificTileAt(targetTile.BoardPiece.BoardPosition, targetTile.TileType, selectedColor);
			Destroy(targetTile.gameObject);
		}
	}

	public override void CancelUsingPowerUp()
	{
		HideColorSelector();
		base.CancelUsingPowerUp();
	}
}

using System;
using UnityEngine;

/// <summary>
/// The image of a kind of tile (type and colour) in the goals HUD.
/// </summary>
[Serializable]
public class MLPHudDestroyTileCounterData
{
	public TileType TileType;
	public TileColorType TileColor;
	public string ImageName;
	public Sprite Image;
	public Sprite ImageWithoutOutline;
}

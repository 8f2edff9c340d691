using System;
using UnityEngine;

/// <summary>
/// The image of a kind of layer (type and colour) in the goals HUD.
/// </summary>
[Serializable]
public class MLPHudDestroyLayerCounterData
{
	public Match3ElementLayerType LayerType;
	public TileColorType LayerColor;
	public string ImageName;
	public Sprite Image;
}

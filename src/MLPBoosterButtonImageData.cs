using System;
using UnityEngine;

/// <summary>
/// The sprites of one booster's button, normal and selected.
/// </summary>
[Serializable]
public class MLPBoosterButtonImageData
{
	public string Id;
	public Sprite normalSprite;
	public Sprite selectedSprite;
}

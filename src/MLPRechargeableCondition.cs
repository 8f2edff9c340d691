using System;

/// <summary>
/// What charges a rechargeable power-up: the score made with the matching tiles.
/// </summary>
[Serializable]
public class MLPRechargeableCondition
{
	public float MinScore;
	public float MainTilePercentage;
	public float SecondaryTilesPercentage;

	public bool CheckTileType;
	public TileType TileType;

	public bool CheckTileColor;
	public TileColorType TileColor;

	public float CurrentScore { get; set; }
}

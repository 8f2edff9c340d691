using System;

/// <summary>
/// A tile a level uses, with its limits and its probability to appear.
/// </summary>
[Serializable]
public struct LevelTilesData
{
	public DefaultTile tile;

	/// <summary>
	/// Most tiles of this kind in the whole level (-1: no limit).
	/// </summary>
	public int numMaxTotal;

	/// <summary>
	/// Most tiles of this kind on the board at once (-1: no limit).
	/// </summary>
	public int numMaxInBoard;

	public float probability;
}

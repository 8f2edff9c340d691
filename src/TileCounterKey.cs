namespace Match3.Scripts.Game.Control.Board
{
	/// <summary>
	/// A kind of tile (type and colour), the key of the board's tile counters.
	/// </summary>
	public struct TileCounterKey
	{
		public TileType TileType;
		public TileColorType TileColor;

		public TileCounterKey(TileType tileType, TileColorType tileColor)
		{
			TileType = tileType;
			TileColor = tileColor;
		}
	}
}

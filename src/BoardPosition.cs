using System;

namespace Match3BoardClasses
{
	/// <summary>
	/// Position of a board piece on the board: its row and column.
	/// </summary>
	[Serializable]
	public struct BoardPosition
	{
		public int row;
		public int col;

		public BoardPosition(int row, int col)
		{
			this.row = row;
			this.col = col;
		}
	}
}

using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// The board as `screen` prints it (one letter a tile colour), and the groups of same-coloured tiles on it.
/// </summary>
public class Board
{
	readonly string[] rows;

	public Board(string screen)
	{
		rows = Regex.Match(screen, "board\n((  \\S+\n)+)").Groups[1].Value.Replace(" ", "").Trim().Split('\n');
	}

	public int Rows
	{
		get { return rows.Length; }
	}

	/// <summary>
	/// The cells of the group the tile at row, col belongs to.
	/// </summary>
	public List<int[]> Group(int row, int col)
	{
		List<int[]> group = new List<int[]>();
		bool[,] seen = new bool[rows.Length, rows[0].Length];
		Stack<int[]> open = new Stack<int[]>();
		open.Push(new int[] { row, col });
		seen[row, col] = true;
		while (open.Count > 0)
		{
			int[] cell = open.Pop();
			group.Add(cell);
			int[][] next = { new int[] { cell[0] + 1, cell[1] }, new int[] { cell[0] - 1, cell[1] }, new int[] { cell[0], cell[1] + 1 }, new int[] { cell[0], cell[1] - 1 } };
			foreach (int[] n in next)
			{
				if (n[0] >= 0 && n[0] < rows.Length && n[1] >= 0 && n[1] < rows[0].Length && !seen[n[0], n[1]] && rows[n[0]][n[1]] == rows[row][col])
				{
					seen[n[0], n[1]] = true;
					open.Push(n);
				}
			}
		}
		return group;
	}

	public char Letter(int[] cell)
	{
		return rows[cell[0]][cell[1]];
	}

	/// <summary>
	/// A lone tile of those letters, or null.
	/// </summary>
	public int[] FindLone(string letters)
	{
		return Find(letters, 1, 1, true);
	}

	/// <summary>
	/// The biggest group (smallest when not biggest) of two tiles or more of those letters, or null.
	/// </summary>
	public int[] FindGroup(string letters, bool biggest)
	{
		return Find(letters, 2, int.MaxValue, biggest);
	}

	/// <summary>
	/// The first of the biggest (or smallest) groups whose size is between min and max, of those letters; null when none.
	/// </summary>
	int[] Find(string letters, int min, int max, bool biggest)
	{
		int[] best = null;
		int bestSize = 0;
		for (int row = 0; row < rows.Length; row++)
		{
			for (int col = 0; col < rows[row].Length; col++)
			{
				if (letters.IndexOf(rows[row][col]) < 0)
				{
					continue;
				}
				int size = Group(row, col).Count;
				if (size >= min && size <= max && (best == null || (biggest ? size > bestSize : size < bestSize)))
				{
					best = new int[] { row, col };
					bestSize = size;
				}
			}
		}
		return best;
	}

	/// <summary>
	/// The swipe command that touches the biggest (or smallest) group of those letters, or null.
	/// </summary>
	public string Touch(string letters, bool biggest)
	{
		int[] cell = FindGroup(letters, biggest);
		return cell == null ? null : "swipe " + cell[0] + " " + cell[1] + " up";
	}
}

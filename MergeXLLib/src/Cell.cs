using System.Collections.Generic;

namespace MergeXLLib
{
	/// <summary>
	/// A cell of a blueprint sheet. Columns and rows count from 0, so column 0, row 0 is "A1".
	/// </summary>
	public class Cell
	{
		public int Column { get; set; }
		public int Row { get; set; }
		public BlueprintCell Type { get; set; }

		public Cell(int column, int row, BlueprintCell type = BlueprintCell.Clear)
		{
			Column = column;
			Row = row;
			Type = type;
		}

		/// <summary>
		/// Packs a position into one key; two positions give the same key only when they are equal.
		/// </summary>
		public static long Pack(int column, int row)
		{
			return ((long)column << 32) | (uint)row;
		}

		/// <summary>
		/// Column 27, row 9 gives "AB10".
		/// </summary>
		public static string ToExcelName(int column, int row)
		{
			var name = "";
			for (int c = column + 1; c > 0; c = (c - 1) / 26)
			{
				name = (char)('A' + (c - 1) % 26) + name;
			}
			return name + (row + 1);
		}

		public string ToExcelName()
		{
			return ToExcelName(Column, Row);
		}

		/// <summary>
		/// Every cell from the first corner to the second, both inside, row by row.
		/// </summary>
		public static IEnumerable<Cell> Rectangle(int column1, int row1, int column2, int row2, BlueprintCell type)
		{
			for (int row = row1; row <= row2; row++)
			{
				for (int column = column1; column <= column2; column++)
				{
					yield return new Cell(column, row, type);
				}
			}
		}
	}
}

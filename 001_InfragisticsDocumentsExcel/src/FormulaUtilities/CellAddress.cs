using System.Text;

namespace Infragistics.Documents.Excel.FormulaUtilities
{
	/// <summary>
	/// The address of a cell in a formula: the text of cell, row and column addresses in the A1 and R1C1 reference modes.
	/// </summary>
	internal class CellAddress
	{
		#region GetCellReferenceString

		/// <summary>
		/// Gets the text of a cell address: $B$3 or B3 in A1 mode; R3C2, or R[1]C[-1] relative to the origin cell, in R1C1 mode.
		/// </summary>
		/// <param name="wrapOffsets">True to take relative R1C1 offsets around the sheet's edges (as shared formulas do), so that
		/// an offset never exceeds half the rows or columns.</param>
		public static string GetCellReferenceString(int rowIndex, int columnIndex, WorkbookFormat format,
			bool isRowRelative, bool isColumnRelative, int originRowIndex, short originColumnIndex, bool wrapOffsets, CellReferenceMode cellReferenceMode)
		{
			string row = GetRowString(rowIndex, isRowRelative, format, originRowIndex, wrapOffsets, cellReferenceMode);
			string column = GetColumnString((short)columnIndex, isColumnRelative, format, originColumnIndex, wrapOffsets, cellReferenceMode);

			return cellReferenceMode == CellReferenceMode.R1C1 ? row + column : column + row;
		}

		#endregion //GetCellReferenceString

		#region GetColumnString

		/// <summary>
		/// Gets the text of a column: $B or B in A1 mode; C2, or C[-1] relative to the origin column, in R1C1 mode.
		/// </summary>
		public static string GetColumnString(short columnIndex, bool isRelative, WorkbookFormat format, short originColumnIndex, bool wrapOffsets, CellReferenceMode cellReferenceMode)
		{
			if (cellReferenceMode == CellReferenceMode.R1C1)
				return "C" + GetR1C1Index(columnIndex, isRelative, originColumnIndex, wrapOffsets, Workbook.GetMaxColumnCount(format));

			StringBuilder letters = new StringBuilder();
			for (int number = columnIndex + 1; number > 0; number = (number - 1) / 26)
				letters.Insert(0, (char)('A' + (number - 1) % 26));

			return isRelative ? letters.ToString() : "$" + letters;
		}

		#endregion //GetColumnString

		#region GetRowString

		/// <summary>
		/// Gets the text of a row: $3 or 3 in A1 mode; R3, or R[1] relative to the origin row, in R1C1 mode.
		/// </summary>
		public static string GetRowString(int rowIndex, bool isRelative, WorkbookFormat format, int originRowIndex, bool wrapOffsets, CellReferenceMode cellReferenceMode)
		{
			if (cellReferenceMode == CellReferenceMode.R1C1)
				return "R" + GetR1C1Index(rowIndex, isRelative, originRowIndex, wrapOffsets, Workbook.GetMaxRowCount(format));

			string number = (rowIndex + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
			return isRelative ? number : "$" + number;
		}

		#endregion //GetRowString

		#region GetR1C1Index

		private static string GetR1C1Index(int index, bool isRelative, int originIndex, bool wrapOffsets, int count)
		{
			if (isRelative == false || originIndex < 0)
				return (index + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);

			int offset = index - originIndex;
			if (wrapOffsets)
			{
				if (offset > count / 2)
					offset -= count;
				else if (offset < -count / 2)
					offset += count;
			}

			return offset == 0 ? string.Empty : "[" + offset.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]";
		}

		#endregion //GetR1C1Index
	}
}

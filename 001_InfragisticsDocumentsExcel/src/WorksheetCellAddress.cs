/*
 * Stores a cell's row and column index as a value with no link to any cell object. Two addresses
 * are equal when both indexes match, and (-1, -1) marks an invalid address. The text form is
 * produced by the formula code's cell-reference writer.
 */
using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The row and column index of a cell, independent of any cell object.
	/// </summary>
	internal struct WorksheetCellAddress : IEquatable<WorksheetCellAddress>
	{
		/// <summary>
		/// Both indexes are negative, so IsValid is false for this address.
		/// </summary>
		internal static readonly WorksheetCellAddress InvalidReference = new WorksheetCellAddress( -1, -1 );

		private readonly int rowIndex;
		private readonly short columnIndex;

		internal WorksheetCellAddress( int rowIndex, short columnIndex )
		{
			this.rowIndex = rowIndex;
			this.columnIndex = columnIndex;
		}

		internal short ColumnIndex
		{
			get { return this.columnIndex; }
		}

		internal bool IsValid
		{
			get { return this.rowIndex >= 0 && this.columnIndex >= 0; }
		}

		internal int RowIndex
		{
			get { return this.rowIndex; }
		}

		public bool Equals( WorksheetCellAddress other )
		{
			return this.rowIndex == other.rowIndex && this.columnIndex == other.columnIndex;
		}

		public override bool Equals( object obj )
		{
			return obj is WorksheetCellAddress && this.Equals( (WorksheetCellAddress)obj );
		}

		public override int GetHashCode()
		{
			// The column is shifted left 20 bits so it lands mostly above the row bits; for
			// example, row 2, column 1 gives 2 ^ 1048576 = 1048578.
			return this.rowIndex ^ ( this.columnIndex << 20 );
		}

		public static bool operator ==( WorksheetCellAddress a, WorksheetCellAddress b )
		{
			return a.Equals( b );
		}

		public static bool operator !=( WorksheetCellAddress a, WorksheetCellAddress b )
		{
			return !a.Equals( b );
		}

		/// <summary>
		/// Returns the address text of the cell, such as "B3" or "$B$3".
		/// </summary>
		internal string ToString( bool isRowAbsolute, bool isColumnAbsolute, WorkbookFormat format, CellReferenceMode cellReferenceMode )
		{
			// The absolute flags are negated because the writer takes whether the row and column
			// are relative.
			return FormulaUtilities.CellAddress.GetCellReferenceString( this.rowIndex, this.columnIndex, format,
				isRowAbsolute == false, isColumnAbsolute == false, -1, -1, false, cellReferenceMode );
		}
	}
}

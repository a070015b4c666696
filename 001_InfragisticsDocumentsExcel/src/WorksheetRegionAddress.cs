/*
 * Holds the row and column bounds of a cell range as an immutable value that compares by its four
 * indices and writes its address text by formatting the first and last corners with
 * WorksheetCellAddress.
 */
using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The bounds of a rectangular range of cells, independent of any region object.
	/// </summary>
	internal struct WorksheetRegionAddress : IEquatable<WorksheetRegionAddress>
	{
		private readonly int firstRowIndex;
		private readonly int lastRowIndex;
		private readonly short firstColumnIndex;
		private readonly short lastColumnIndex;

		internal WorksheetRegionAddress( int firstRowIndex, int lastRowIndex, short firstColumnIndex, short lastColumnIndex )
		{
			this.firstRowIndex = firstRowIndex;
			this.lastRowIndex = lastRowIndex;
			this.firstColumnIndex = firstColumnIndex;
			this.lastColumnIndex = lastColumnIndex;
		}

		internal short FirstColumnIndex
		{
			get { return this.firstColumnIndex; }
		}

		internal int FirstRowIndex
		{
			get { return this.firstRowIndex; }
		}

		internal short LastColumnIndex
		{
			get { return this.lastColumnIndex; }
		}

		internal int LastRowIndex
		{
			get { return this.lastRowIndex; }
		}

		public bool Equals( WorksheetRegionAddress other )
		{
			return this.firstRowIndex == other.firstRowIndex && this.lastRowIndex == other.lastRowIndex &&
				this.firstColumnIndex == other.firstColumnIndex && this.lastColumnIndex == other.lastColumnIndex;
		}

		public override bool Equals( object obj )
		{
			// A null or an object of any other type gives false; only a boxed address is unboxed
			// and compared field by field.
			return obj is WorksheetRegionAddress && this.Equals( (WorksheetRegionAddress)obj );
		}

		public override int GetHashCode()
		{
			// Each index is shifted into its own 7-bit lane and XORed; rows 0 to 1 in column 0
			// give 0 ^ 128 = 128. Indices of 128 or more spill into the next lane, so different
			// ranges can share a hash while Equals still tells them apart.
			return this.firstRowIndex ^ ( this.lastRowIndex << 7 ) ^ ( this.firstColumnIndex << 14 ) ^ ( this.lastColumnIndex << 21 );
		}

		/// <summary>
		/// Returns the address text of the range, such as "A1:C4"; a single cell gives the cell's address alone.
		/// </summary>
		internal string ToString( bool isRowAbsolute, bool isColumnAbsolute, WorkbookFormat format, CellReferenceMode cellReferenceMode )
		{
			string first = new WorksheetCellAddress( this.firstRowIndex, this.firstColumnIndex ).ToString( isRowAbsolute, isColumnAbsolute, format, cellReferenceMode );
			// A range whose first and last corners match, such as rows 2 to 2 and columns 1 to 1,
			// yields only the first address; otherwise both corners are joined by a colon.
			if ( this.firstRowIndex == this.lastRowIndex && this.firstColumnIndex == this.lastColumnIndex )
				return first;

			return first + ":" + new WorksheetCellAddress( this.lastRowIndex, this.lastColumnIndex ).ToString( isRowAbsolute, isColumnAbsolute, format, cellReferenceMode );
		}
	}
}

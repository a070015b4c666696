using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents a rectangular region of cells on a worksheet.
	/// </summary>
	public partial class WorksheetRegion
	{
		#region Member Variables

		private Worksheet worksheet;
		private int firstRow;
		private int lastRow;
		private short firstColumn;
		private short lastColumn;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a new region on the specified worksheet.
		/// </summary>
		public WorksheetRegion( Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn )
		{
			if ( worksheet == null )
				throw new ArgumentNullException( "worksheet" );

			Utilities.VerifyRowIndex( worksheet, firstRow, "firstRow" );
			Utilities.VerifyRowIndex( worksheet, lastRow, "lastRow" );
			Utilities.VerifyColumnIndex( worksheet, firstColumn, "firstColumn" );
			Utilities.VerifyColumnIndex( worksheet, lastColumn, "lastColumn" );

			if ( lastRow < firstRow )
				Utilities.SwapValues( ref firstRow, ref lastRow );

			if ( lastColumn < firstColumn )
				Utilities.SwapValues( ref firstColumn, ref lastColumn );

			this.worksheet = worksheet;
			this.firstRow = firstRow;
			this.lastRow = lastRow;
			this.firstColumn = (short)firstColumn;
			this.lastColumn = (short)lastColumn;
		}

		#endregion //Constructor

		#region Properties

		internal WorksheetRegionAddress Address
		{
			get { return new WorksheetRegionAddress( this.firstRow, this.lastRow, this.firstColumn, this.lastColumn ); }
		}

		/// <summary>
		/// Gets the index of the first column of the region.
		/// </summary>
		public int FirstColumn
		{
			get { return this.firstColumn; }
		}

		internal short FirstColumnInternal
		{
			get { return this.firstColumn; }
		}

		/// <summary>
		/// Gets the index of the first row of the region.
		/// </summary>
		public int FirstRow
		{
			get { return this.firstRow; }
		}

		internal bool IsSingleCell
		{
			get { return this.firstRow == this.lastRow && this.firstColumn == this.lastColumn; }
		}

		/// <summary>
		/// Gets the index of the last column of the region.
		/// </summary>
		public int LastColumn
		{
			get { return this.lastColumn; }
		}

		internal short LastColumnInternal
		{
			get { return this.lastColumn; }
		}

		/// <summary>
		/// Gets the index of the last row of the region.
		/// </summary>
		public int LastRow
		{
			get { return this.lastRow; }
		}

		internal WorksheetRow TopRow
		{
			get { return this.worksheet.Rows[ this.firstRow ]; }
		}

		/// <summary>
		/// Gets the worksheet of the region.
		/// </summary>
		public Worksheet Worksheet
		{
			get { return this.worksheet; }
		}

		#endregion //Properties

		#region Methods

		internal bool Contains( WorksheetRow row, short columnIndex )
		{
			return row.Worksheet == this.worksheet
				&& this.firstRow <= row.Index && row.Index <= this.lastRow
				&& this.firstColumn <= columnIndex && columnIndex <= this.lastColumn;
		}

		internal bool IntersectsWith( int firstRow, short firstColumn, int lastRow, short lastColumn )
		{
			return firstRow <= this.lastRow && this.firstRow <= lastRow
				&& firstColumn <= this.lastColumn && this.firstColumn <= lastColumn;
		}

		/// <summary>
		/// Returns the address of the region in A1 mode, such as "A1:C4".
		/// </summary>
		public override string ToString()
		{
			return this.ToString( CellReferenceMode.A1, false, true, true );
		}

		/// <summary>
		/// Returns the address of the region: a cell ("B3"), a range ("A1:C4"), whole columns ("A:C") or whole rows ("2:5").
		/// </summary>
		/// <param name="cellReferenceMode">The way the address is written.</param>
		/// <param name="includeWorksheetName">True to put the worksheet name and "!" before the address.</param>
		/// <param name="useRelativeColumns">In A1 mode, false puts "$" before the columns.</param>
		/// <param name="useRelativeRows">In A1 mode, false puts "$" before the rows.</param>
		public string ToString( CellReferenceMode cellReferenceMode, bool includeWorksheetName, bool useRelativeColumns, bool useRelativeRows )
		{
			return Utilities.CreateRegionAddress( this.worksheet, this.firstRow, this.firstColumn, this.lastRow, this.lastColumn,
				cellReferenceMode, includeWorksheetName, useRelativeColumns, useRelativeRows );
		}

		#endregion //Methods
	}
}

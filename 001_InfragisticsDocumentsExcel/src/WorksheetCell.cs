using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents a cell in a Microsoft Excel worksheet.
	/// </summary>
	public partial class WorksheetCell
	{
		#region Member Variables

		private readonly WorksheetRow row;
		private readonly short columnIndex;
		private WorksheetRegion cachedRegion;

		#endregion //Member Variables

		#region Constructor

		internal WorksheetCell( WorksheetRow row, short columnIndex )
		{
			this.row = row;
			this.columnIndex = columnIndex;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the 0-based index of the column of the cell.
		/// </summary>
		public int ColumnIndex
		{
			get { return this.columnIndex; }
		}

		internal short ColumnIndexInternal
		{
			get { return this.columnIndex; }
		}

		/// <summary>
		/// Gets the row of the cell.
		/// </summary>
		public WorksheetRow Row
		{
			get { return this.row; }
		}

		/// <summary>
		/// Gets the 0-based index of the row of the cell.
		/// </summary>
		public int RowIndex
		{
			get { return this.row.Index; }
		}

		/// <summary>
		/// Gets or sets the value of the cell.
		/// </summary>
		public object Value
		{
			get { return this.row.GetCellValueRaw( this.columnIndex ); }
			set { this.row.SetCellValue( this.columnIndex, value ); }
		}

		/// <summary>
		/// Gets the worksheet which owns the cell.
		/// </summary>
		public Worksheet Worksheet
		{
			get { return this.row.Worksheet; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// The single-cell region of the cell.
		/// </summary>
		internal WorksheetRegion GetCachedRegion()
		{
			if ( this.cachedRegion == null )
				this.cachedRegion = this.Worksheet.GetCachedRegion( this.RowIndex, this.columnIndex, this.RowIndex, this.columnIndex );

			return this.cachedRegion;
		}

		/// <summary>
		/// Gets the text the cell shows for its value.
		/// </summary>
		public string GetText( TextFormatMode textFormatMode )
		{
			return this.row.GetCellTextInternal( this.columnIndex, textFormatMode );
		}

		/// <summary>
		/// Returns the address of the cell in A1 mode, such as "B3".
		/// </summary>
		public override string ToString()
		{
			return this.ToString( CellReferenceMode.A1, false, true, true );
		}

		/// <summary>
		/// Returns the relative address of the cell.
		/// </summary>
		/// <param name="cellReferenceMode">The way the address is written.</param>
		/// <param name="includeWorksheetName">True to put the worksheet name and "!" before the address.</param>
		public string ToString( CellReferenceMode cellReferenceMode, bool includeWorksheetName )
		{
			return this.ToString( cellReferenceMode, includeWorksheetName, true, true );
		}

		/// <summary>
		/// Returns the address of the cell.
		/// </summary>
		/// <param name="cellReferenceMode">The way the address is written.</param>
		/// <param name="includeWorksheetName">True to put the worksheet name and "!" before the address.</param>
		/// <param name="useRelativeColumn">In A1 mode, false puts "$" before the column.</param>
		/// <param name="useRelativeRow">In A1 mode, false puts "$" before the row.</param>
		public string ToString( CellReferenceMode cellReferenceMode, bool includeWorksheetName, bool useRelativeColumn, bool useRelativeRow )
		{
			return Utilities.CreateRegionAddress( this.Worksheet, this.RowIndex, this.columnIndex, this.RowIndex, this.columnIndex,
				cellReferenceMode, includeWorksheetName, useRelativeColumn, useRelativeRow );
		}

		#endregion //Methods
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Describes the move of a range of cells by a number of rows.
	/// </summary>
	internal sealed class CellShiftOperation
	{
		#region Member Variables

		private readonly WorksheetRegionAddress regionAddress;
		private readonly int shiftAmount;

		#endregion //Member Variables

		#region Constructor

		internal CellShiftOperation( Worksheet worksheet, CellShiftType shiftType, object context,
			int firstRowIndex, int lastRowIndex, short firstColumnIndex, short lastColumnIndex,
			int shiftAmount, bool copyFormatFromRowOrColumn )
		{
			this.regionAddress = new WorksheetRegionAddress( firstRowIndex, lastRowIndex, firstColumnIndex, lastColumnIndex );
			this.shiftAmount = shiftAmount;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// The cells which move.
		/// </summary>
		internal WorksheetRegionAddress RegionAddress
		{
			get { return this.regionAddress; }
		}

		/// <summary>
		/// The outcome, set by <see cref="Worksheet.ShiftCells"/>.
		/// </summary>
		internal CellShiftResult Result { get; set; }

		/// <summary>
		/// The number of rows the cells move by: positive is down, negative is up.
		/// </summary>
		internal int ShiftAmount
		{
			get { return this.shiftAmount; }
		}

		#endregion //Properties
	}
}

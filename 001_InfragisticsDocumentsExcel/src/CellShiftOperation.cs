namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Describes the move of a range of cells by a number of rows.
	/// </summary>
	internal sealed class CellShiftOperation
	{
		#region Member Variables

		private readonly Worksheet worksheet;
		private readonly CellShiftType shiftType;
		private readonly object context;
		private readonly WorksheetRegionAddress regionAddress;
		private readonly int shiftAmount;
		private readonly bool copyFormatFromRowOrColumn;

		#endregion //Member Variables

		#region Constructor

		internal CellShiftOperation( Worksheet worksheet, CellShiftType shiftType, object context,
			int firstRowIndex, int lastRowIndex, short firstColumnIndex, short lastColumnIndex,
			int shiftAmount, bool copyFormatFromRowOrColumn )
		{
			this.worksheet = worksheet;
			this.shiftType = shiftType;
			this.context = context;
			this.regionAddress = new WorksheetRegionAddress( firstRowIndex, lastRowIndex, firstColumnIndex, lastColumnIndex );
			this.shiftAmount = shiftAmount;
			this.copyFormatFromRowOrColumn = copyFormatFromRowOrColumn;
		}

		#endregion //Constructor

		#region Properties

		internal object Context
		{
			get { return this.context; }
		}

		internal bool CopyFormatFromRowOrColumn
		{
			get { return this.copyFormatFromRowOrColumn; }
		}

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

		internal CellShiftType ShiftType
		{
			get { return this.shiftType; }
		}

		internal Worksheet Worksheet
		{
			get { return this.worksheet; }
		}

		#endregion //Properties
	}
}

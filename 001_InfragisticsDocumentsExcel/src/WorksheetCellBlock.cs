using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Holds the values of a run of 32 cells of one row, starting at a column index divisible by 32.
	/// </summary>
	internal sealed class WorksheetCellBlock
	{
		#region Constants

		internal const int BlockSize = 32;

		#endregion //Constants

		#region Member Variables

		private readonly short firstColumnIndex;
		private readonly object[] values = new object[ BlockSize ];
		private int valueCount;

		#endregion //Member Variables

		#region Constructor

		internal WorksheetCellBlock( short firstColumnIndex )
		{
			this.firstColumnIndex = firstColumnIndex;
		}

		#endregion //Constructor

		#region Properties

		internal short FirstColumnIndex
		{
			get { return this.firstColumnIndex; }
		}

		internal bool IsEmpty
		{
			get { return this.valueCount == 0; }
		}

		#endregion //Properties

		#region Methods

		internal bool DoesCellHaveValue( short columnIndex )
		{
			return this.values[ columnIndex - this.firstColumnIndex ] != null;
		}

		internal static short GetBlockStart( short columnIndex )
		{
			return (short)( columnIndex - ( columnIndex % BlockSize ) );
		}

		internal object GetCellValueRaw( WorksheetRow row, short columnIndex )
		{
			return this.values[ columnIndex - this.firstColumnIndex ];
		}

		/// <summary>
		/// True for the values a cell shows as text: strings and formatted string elements.
		/// </summary>
		internal static bool IsStringValue( object value )
		{
			return value is string || value is StringElement;
		}

		internal void SetCellValueRaw( WorksheetRow row, short columnIndex, object value )
		{
			int offset = columnIndex - this.firstColumnIndex;

			if ( this.values[ offset ] != null )
				this.valueCount--;

			this.values[ offset ] = value;

			if ( value != null )
				this.valueCount++;
		}

		/// <summary>
		/// Sets the value; a block holds values of every kind, so it is never replaced by another block. Nothing is
		/// notified and no undo step is recorded, whatever the flags ask.
		/// </summary>
		internal void SetCellValueRaw( WorksheetRow row, short columnIndex, object value, out WorksheetCellBlock replacementBlock, bool shouldNotify, bool shouldRecordUndo )
		{
			this.SetCellValueRaw( row, columnIndex, value );
			replacementBlock = this;
		}

		#endregion //Methods

		#region Nested types

		internal enum DataType
		{
			Null,
			Encoded,
		}

		internal enum DataTypeEncoded
		{
			Formula,
		}

		internal struct CellValue
		{
			internal DataTypeEncoded DataTypeEncoded;
		}

		#endregion //Nested types
	}
}

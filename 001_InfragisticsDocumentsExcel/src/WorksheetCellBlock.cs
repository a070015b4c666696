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

		/// <summary>
		/// True for a formula, whose value comes from a calculation.
		/// </summary>
		internal bool DoesCellUseCalculations( DataType dataType, CellValue cellValue )
		{
			return dataType == DataType.Encoded && cellValue.DataTypeEncoded == DataTypeEncoded.Formula;
		}

		internal bool DoesCellHaveValue( short columnIndex )
		{
			return this.values[ columnIndex - this.firstColumnIndex ] != null;
		}

		internal static short GetBlockStart( short columnIndex )
		{
			return (short)( columnIndex - ( columnIndex % BlockSize ) );
		}

		/// <summary>
		/// The calculated value of a formula cell: the value its formula keeps (the cached value it was loaded with; the calc
		/// network is a stand-in and calculates nothing), or null. For saving, a date is given as its serial date.
		/// </summary>
		internal object GetCalculatedValue( WorksheetRow row, short columnIndex, bool isForSaving )
		{
			SingleTargetFormula formula = this.GetCellValueRaw( row, columnIndex ) as SingleTargetFormula;
			if ( formula == null || formula.CalculatedValue == null )
				return null;

			object value = formula.CalculatedValue.GetResolvedValue();
			return isForSaving ? GetSerializableValue( value, row.Worksheet.Workbook ) : value;
		}

		/// <summary>
		/// The kind of value the cell holds: none, a formula, or any other value.
		/// </summary>
		internal static DataType GetDataType( object value )
		{
			if ( value == null )
				return DataType.Null;

			return value is Formula ? DataType.Encoded : DataType.Object;
		}

		/// <summary>
		/// The cell's value; when a save manager asks (the owner), a string is given as its index in the workbook's shared
		/// string table, which the save manager gathered before, and a date as its serial date.
		/// </summary>
		internal object GetCellValueRaw( WorksheetRow row, short columnIndex, object owner, DataType dataType, CellValue cellValue )
		{
			object value = this.GetCellValueRaw( row, columnIndex );

			Serialization.WorkbookSaveManager saveManager = owner as Serialization.WorkbookSaveManager;
			if ( saveManager == null )
				return value;

			int index = saveManager.Workbook.SharedStringTable.FindStringIndex( SharedStringTable.GetStringElement( value ) );
			return index < 0 ? GetSerializableValue( value, saveManager.Workbook ) : new Serialization.SharedStringIndex( index );
		}

		// A date as the serial date of the workbook's date system; any other value as it is.
		private static object GetSerializableValue( object value, Workbook workbook )
		{
			if ( value is DateTime )
				return CalcEngine.ExcelCalcValue.DateTimeToExcelDate( (DateTime)value, workbook.DateSystem == DateSystem.From1904 );

			return value;
		}

		internal System.Text.StringBuilder GetCellValueIfStringBuilder( WorksheetRow row, short columnIndex, DataType dataType, CellValue cellValue )
		{
			return this.GetCellValueRaw( row, columnIndex ) as System.Text.StringBuilder;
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
			Object,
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

/*
 * Two small holder classes carry per-cell state keyed by column index. CellDataContext bundles a
 * cell block with one column's format data, data type and value. Once its format data is set to
 * null, it keeps a cleared flag that nothing resets. CellFormatContext turns stored format data
 * into a format proxy for a given row, falling back to the row's own lookup when the data or block
 * is missing.
 */
using Infragistics.Documents.Excel.Serialization;
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.Serialization.OOXML;
using Infragistics.Documents.Excel.Serialization.OOXML.Internal;
using Infragistics.Documents.Excel.External;
using Infragistics.Documents.Excel.Serialization.OOXML.ExternalReferences;
using Infragistics.Documents.Excel.CalcEngine.ValueFormatter;





namespace Infragistics.Documents.Excel
{
	internal class CellDataContext
	{
		#region Private Members

		private WorksheetCellBlock		cellBlock;
		private WorksheetCellFormatData cellFormatData;
		/// <summary>
		/// Set only by the CellFormatData setter on a null value and never reset, so it stays true
		/// even if non-null data is assigned later.
		/// </summary>
		private bool					cellFormatDataWasCleared;
		private short					columnIndex;
		private bool					hasFormat;
		private WorksheetCellBlock.DataType			dataType;
		private WorksheetCellBlock.CellValue			cellValue;
		

		#endregion

		#region Constructor

		public CellDataContext( short columnIndex, WorksheetCellBlock cellBlock, WorksheetCellFormatData cellFormatData,
								bool hasFormat, WorksheetCellBlock.DataType dataType, WorksheetCellBlock.CellValue cellValue )
		{
			this.columnIndex = columnIndex;
			this.cellBlock = cellBlock;
			this.cellFormatData = cellFormatData;
			this.hasFormat = hasFormat;
			this.dataType = dataType;
			this.cellValue = cellValue;
		}

		#endregion

		#region Public Methods

		#region CellBlock

		public WorksheetCellBlock CellBlock
		{ 
			get
			{
				return this.cellBlock;
			}
		}

		#endregion

		#region CellFormatData

		public WorksheetCellFormatData CellFormatData
		{
			get
			{
				return this.cellFormatData;
			}
			set
			{
				// Non-null assignments leave the flag untouched, so a clear followed by a new
				// value still reports CellFormatDataWasCleared as true.
				if ( value == null )
					this.cellFormatDataWasCleared = true;

				this.cellFormatData = value;
			}
		}

		#endregion

		#region CellFormatDataWasCleared

		public bool CellFormatDataWasCleared
		{
			get
			{
				return this.cellFormatDataWasCleared;
			}
		}

		#endregion

		#region ColumnIndex

		public short ColumnIndex
		{
			get
			{
				return this.columnIndex;
			}
		}

		#endregion

		#region HasFormat
		public bool HasFormat
		{
			get
			{
				return this.hasFormat;
			}
		}
		#endregion
		
		#region HasValue
		public bool HasValue
		{
			get
			{
				// Any data type other than Null counts as a value, including encoded ones such as
				// formulas.
				return this.dataType != WorksheetCellBlock.DataType.Null;
			}
		}
		#endregion
		
		#region DataType
		
		public WorksheetCellBlock.DataType DataType
		{
			get { return this.dataType; }
		}
		#endregion
		
		#region CellValue
		
		public WorksheetCellBlock.CellValue CellValue
		{
			get { return this.cellValue; }
		}

		#endregion
		#region IsFormula
		internal bool IsFormula
		{
			get
			{
				// The encoded subtype is read only after the data type is confirmed to be Encoded,
				// since the && short-circuits for every other type.
				return this.dataType == WorksheetCellBlock.DataType.Encoded &&
					this.cellValue.DataTypeEncoded == WorksheetCellBlock.DataTypeEncoded.Formula;
			}
		}

		#endregion

		#endregion
	}

	internal class CellFormatContext
	{
		private WorksheetCellFormatData[]	cellFormatBlock;
		private WorksheetCellFormatData		cellFormatData;
		private short						columnIndex;

		public CellFormatContext(short columnIndex, WorksheetCellFormatData cellFormatData, WorksheetCellFormatData[] cellFormatBlock)
		{
			this.columnIndex		= columnIndex;
			this.cellFormatData		= cellFormatData;
			this.cellFormatBlock	= cellFormatBlock;
		}

		public WorksheetCellFormatProxy GetProxy(WorksheetRow row)
		{
			// If either the format data or the block is missing, the row resolves the proxy itself
			// from the column index.
			if (this.cellFormatData == null || this.cellFormatBlock == null)
				return row.GetCellFormatInternal(this.columnIndex);
				
			// With both pieces present, the proxy is built from the supplied data rather than
			// looked up on the row.
			return row.GetCellFormatProxyFromData(this.columnIndex, this.cellFormatData, this.cellFormatBlock, true);
		}

		public short ColumnIndex
		{
			get
			{
				return this.columnIndex;
			}
		}
	}
}

// Stand-in for the row members that only the .xlsx worksheet part uses. They keep what loading gives them: the row's own
// format (a proxy holding the loaded format, outside any format collection), the formats of loaded cells and the cached
// value of a formula cell (kept on its formula). Cell comments are not kept (comments are stand-ins too).
using Infragistics.Documents.Excel.CalcEngine;

namespace Infragistics.Documents.Excel
{
	public partial class WorksheetRow
	{
		private WorksheetRowOwnedCellFormatProxy _cellFormatInternal;

		internal WorksheetCellFormatProxy CellFormat
		{
			get { return this.CellFormatInternal; }
		}

		internal WorksheetCellFormatProxy CellFormatInternal
		{
			get
			{
				if (_cellFormatInternal == null)
					_cellFormatInternal = new WorksheetRowOwnedCellFormatProxy(null, this);

				return _cellFormatInternal;
			}
		}

		internal bool HasCellFormat
		{
			get { return _cellFormatInternal != null; }
		}

		internal Formula GetCellFormulaInternal(short columnIndex)
		{
			return this.GetCellValueRaw(columnIndex) as Formula;
		}

		internal void SetCachedCalculatedValue(short columnIndex, ExcelCalcValue value)
		{
			SingleTargetFormula formula = this.GetCellValueRaw(columnIndex) as SingleTargetFormula;
			if (formula != null)
				formula.CalculatedValue = value;
		}

		internal void SetCellCommentInternal(short columnIndex, WorksheetCellComment comment)
		{
		}

		internal void SetCellFormatWhileLoading(short columnIndex, WorksheetCellFormatData cellFormat)
		{
			if (this.cellFormats == null)
				this.cellFormats = new System.Collections.Generic.Dictionary<short, WorksheetCellFormatData>();

			this.cellFormats[columnIndex] = cellFormat;
		}
	}
}

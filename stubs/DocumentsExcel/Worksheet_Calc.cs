// Stand-in for the shared formula, data table and calc members of Worksheet: the worksheet keeps no groups of shared formulas,
// so applying or removing one changes nothing, its data tables are only kept, and its sheet id (which orders calc references)
// is numbered per process, not per workbook as in a saved file.
using System.Threading;

namespace Infragistics.Documents.Excel
{
	public partial class Worksheet
	{
		private static int _lastSheetId;

		private WorksheetDataTableCollection _dataTables;
		private int _sheetId;

		/// <summary>
		/// Gets the what-if data tables of the worksheet.
		/// </summary>
		public WorksheetDataTableCollection DataTables
		{
			get
			{
				if (_dataTables == null)
					_dataTables = new WorksheetDataTableCollection();

				return _dataTables;
			}
		}

		internal int SheetId
		{
			get
			{
				if (_sheetId == 0)
					_sheetId = Interlocked.Increment(ref _lastSheetId);

				return _sheetId;
			}
		}

		internal void OnSharedFormulaApplied(Formula formula, WorksheetRegion region)
		{
		}

		internal void OnSharedFormulaRemoved(SingleTargetFormula formula, bool isRemovedFromCell)
		{
		}
	}
}

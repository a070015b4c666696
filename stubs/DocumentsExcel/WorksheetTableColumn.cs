// Stand-in for a column of a worksheet table: it keeps its table and sort condition; it sorts and filters nothing.
using Infragistics.Documents.Excel.Sorting;

namespace Infragistics.Documents.Excel
{
	public sealed class WorksheetTableColumn
	{
		internal WorksheetTableColumn(WorksheetTable table)
		{
			this.Table = table;
		}

		public SortCondition SortCondition { get; internal set; }

		public WorksheetTable Table { get; private set; }
	}
}

// Stand-in for the what-if data tables of a worksheet; it only keeps the tables added to it (see WorksheetDataTable).
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	public class WorksheetDataTableCollection : IEnumerable<WorksheetDataTable>
	{
		private readonly List<WorksheetDataTable> _dataTables = new List<WorksheetDataTable>();

		internal WorksheetDataTableCollection()
		{
		}

		/// <summary>
		/// Adds a data table over a region, with the input cell for its first row's values, its first column's values, or both.
		/// </summary>
		public WorksheetDataTable Add(WorksheetRegion cellsInTable, WorksheetCell columnInputCell, WorksheetCell rowInputCell)
		{
			WorksheetDataTable dataTable = new WorksheetDataTable(cellsInTable, columnInputCell, rowInputCell);
			_dataTables.Add(dataTable);
			return dataTable;
		}

		/// <summary>
		/// Enumerates the data tables.
		/// </summary>
		public IEnumerator<WorksheetDataTable> GetEnumerator()
		{
			return _dataTables.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}

// Stand-in for the tables of a worksheet (formatted ranges with header, totals, filters and sorting): a table only keeps
// its region, its columns and its worksheet; it is not resized or moved with the cells, and nothing is filtered or sorted.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	public sealed class WorksheetTable
	{
		private readonly List<WorksheetTableColumn> _columns = new List<WorksheetTableColumn>();

		internal WorksheetTable(WorksheetRegion wholeTableRegion)
		{
			this.WholeTableRegion = wholeTableRegion;

			for (int i = wholeTableRegion.FirstColumn; i <= wholeTableRegion.LastColumn; i++)
				_columns.Add(new WorksheetTableColumn(this));
		}

		public IList<WorksheetTableColumn> Columns
		{
			get { return _columns.AsReadOnly(); }
		}

		public WorksheetRegion WholeTableRegion { get; private set; }

		public Worksheet Worksheet
		{
			get { return this.WholeTableRegion.Worksheet; }
		}
	}
}

// Stand-in for the tables collection of a worksheet: it only keeps the tables added to it (no overlap checks).
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	public sealed class WorksheetTableCollection : IEnumerable<WorksheetTable>
	{
		private readonly List<WorksheetTable> _tables = new List<WorksheetTable>();

		internal WorksheetTableCollection(Worksheet worksheet)
		{
		}

		public int Count
		{
			get { return _tables.Count; }
		}

		public WorksheetTable this[int index]
		{
			get { return _tables[index]; }
		}

		internal void InternalAdd(WorksheetTable table)
		{
			_tables.Add(table);
		}

		public IEnumerator<WorksheetTable> GetEnumerator()
		{
			return _tables.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}

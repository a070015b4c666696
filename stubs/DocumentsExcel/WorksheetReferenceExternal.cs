// Stand-in for the reference a formula makes to a sheet of another workbook; it keeps the cached cell values it is given,
// row by row, but resolves nothing to a calc reference.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	internal class WorksheetReferenceExternal : WorksheetReferenceSingle
	{
		private readonly SortedDictionary<int, RowValues> _rows = new SortedDictionary<int, RowValues>();

		public WorksheetReferenceExternal(WorkbookReferenceBase workbookReference, int worksheetIndex, string name)
			: base(workbookReference, worksheetIndex, name)
		{
		}

		public IEnumerable<object> CachedRowValues { get { return _rows.Values; } }

		public RowValues GetRowValues(int rowIndex)
		{
			RowValues row;
			if (!_rows.TryGetValue(rowIndex, out row))
			{
				row = new RowValues(rowIndex);
				_rows.Add(rowIndex, row);
			}

			return row;
		}

		internal class RowValues
		{
			private readonly SortedDictionary<short, object> _values = new SortedDictionary<short, object>();

			public RowValues(int rowIndex)
			{
				this.RowIndex = rowIndex;
			}

			public IEnumerable<KeyValuePair<short, object>> CachedValues { get { return _values; } }
			public int RowIndex { get; private set; }

			public void SetCachedValue(short columnIndex, object value)
			{
				_values[columnIndex] = value;
			}
		}
	}
}

// Stand-in for the merged regions of a worksheet: it keeps the regions added to it and finds the one holding a cell;
// it does not check overlaps and does not move regions when rows are inserted or removed.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	public sealed class WorksheetMergedCellsRegionCollection : IEnumerable<WorksheetMergedCellsRegion>
	{
		private readonly Worksheet _worksheet;
		private readonly List<WorksheetMergedCellsRegion> _regions = new List<WorksheetMergedCellsRegion>();

		internal WorksheetMergedCellsRegionCollection(Worksheet worksheet)
		{
			_worksheet = worksheet;
		}

		public int Count
		{
			get { return _regions.Count; }
		}

		public WorksheetMergedCellsRegion Add(int firstRow, int firstColumn, int lastRow, int lastColumn)
		{
			WorksheetMergedCellsRegion region = new WorksheetMergedCellsRegion(_worksheet, firstRow, firstColumn, lastRow, lastColumn);
			_regions.Add(region);
			return region;
		}

		internal WorksheetMergedCellsRegion Find(int rowIndex, short columnIndex)
		{
			foreach (WorksheetMergedCellsRegion region in _regions)
			{
				if (region.FirstRow <= rowIndex && rowIndex <= region.LastRow && region.FirstColumn <= columnIndex && columnIndex <= region.LastColumn)
					return region;
			}

			return null;
		}

		public IEnumerator<WorksheetMergedCellsRegion> GetEnumerator()
		{
			return _regions.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}

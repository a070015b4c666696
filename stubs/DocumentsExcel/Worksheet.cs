// Stand-in for the worksheet members of the table and merged-cell parts of the library (see WorksheetTableCollection and
// WorksheetMergedCellsRegionCollection for what they do not do).
namespace Infragistics.Documents.Excel
{
	public partial class Worksheet
	{
		private WorksheetMergedCellsRegionCollection _mergedCellsRegions;
		private WorksheetTableCollection _tables;

		public WorksheetMergedCellsRegionCollection MergedCellsRegions
		{
			get
			{
				if (_mergedCellsRegions == null)
					_mergedCellsRegions = new WorksheetMergedCellsRegionCollection(this);

				return _mergedCellsRegions;
			}
		}

		internal bool HasMergedCellRegions
		{
			get { return _mergedCellsRegions != null && _mergedCellsRegions.Count != 0; }
		}

		public WorksheetTableCollection Tables
		{
			get
			{
				if (_tables == null)
					_tables = new WorksheetTableCollection(this);

				return _tables;
			}
		}
	}
}

// Stand-in for the filter that decides which parts of a workbook are saved: it gives every worksheet, and no rows
// or merged regions (the whole-workbook save is a stand-in too).
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Documents.Excel
{
	internal class WorkbookSaveFilter
	{
		public int GetAllocatedRowCount( Worksheet worksheet ) { return 0; }

		public IEnumerable<WorksheetMergedCellsRegion> GetMergedCells( Worksheet worksheet )
		{
			return Enumerable.Empty<WorksheetMergedCellsRegion>();
		}

		public int GetMaxRowCount( Worksheet worksheet ) { return 0; }

		public IEnumerable<WorksheetRow> GetRows( Worksheet worksheet, bool forceRowAllocation )
		{
			return Enumerable.Empty<WorksheetRow>();
		}

		public IList<Worksheet> GetWorksheets( Workbook workbook )
		{
			List<Worksheet> worksheets = new List<Worksheet>();
			foreach ( Worksheet worksheet in workbook.Worksheets )
				worksheets.Add( worksheet );

			return worksheets;
		}
	}
}

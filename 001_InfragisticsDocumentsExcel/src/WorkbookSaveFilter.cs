using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Decides which parts of a workbook are saved: every worksheet, its created rows and its merged regions.
	/// </summary>
	internal class WorkbookSaveFilter
	{
		/// <summary>
		/// The number of rows the worksheet has created.
		/// </summary>
		public int GetAllocatedRowCount( Worksheet worksheet )
		{
			return worksheet.Rows.Count();
		}

		public IEnumerable<WorksheetMergedCellsRegion> GetMergedCells( Worksheet worksheet )
		{
			return worksheet.MergedCellsRegions;
		}

		public int GetMaxRowCount( Worksheet worksheet )
		{
			return worksheet.Workbook.MaxRowCount;
		}

		/// <summary>
		/// The created rows in index order or, when <paramref name="forceRowAllocation"/> is true, every row of the worksheet
		/// (created as it is reached).
		/// </summary>
		public IEnumerable<WorksheetRow> GetRows( Worksheet worksheet, bool forceRowAllocation )
		{
			if ( forceRowAllocation == false )
				return worksheet.Rows;

			return Enumerable.Range( 0, this.GetMaxRowCount( worksheet ) ).Select( index => worksheet.Rows[ index ] );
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

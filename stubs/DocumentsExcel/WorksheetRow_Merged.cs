// Stand-in for the row side of merged cells (see WorksheetMergedCellsRegionCollection): the lookup only searches the
// regions the worksheet keeps.
namespace Infragistics.Documents.Excel
{
	public partial class WorksheetRow
	{
		internal WorksheetMergedCellsRegion GetCellAssociatedMergedCellsRegionInternal(short columnIndex)
		{
			Worksheet worksheet = this.Worksheet;
			return worksheet != null ? worksheet.MergedCellsRegions.Find(this.Index, columnIndex) : null;
		}
	}
}

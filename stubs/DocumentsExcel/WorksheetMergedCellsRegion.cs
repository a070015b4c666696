// Stand-in for merged cells: a merged region keeps its bounds on its worksheet; cells are not merged in any other way
// (values, formats and shifts ignore it).
namespace Infragistics.Documents.Excel
{
	public sealed class WorksheetMergedCellsRegion : WorksheetRegion
	{
		internal WorksheetMergedCellsRegion(Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
			: base(worksheet, firstRow, firstColumn, lastRow, lastColumn)
		{
		}
	}
}

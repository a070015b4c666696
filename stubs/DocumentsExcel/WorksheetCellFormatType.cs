// Stand-in for the kinds of cell formats of the cell format system: only the names.
namespace Infragistics.Documents.Excel
{
	internal enum WorksheetCellFormatType
	{
		CellFormat,
		StyleFormat,
		DifferentialFormat,
	}
}

// Stand-in for the owner side of the cell format proxies (cells, rows, columns): no owner is notified of format changes.
namespace Infragistics.Documents.Excel
{
	internal interface IWorksheetCellFormatProxyOwner
	{
	}
}

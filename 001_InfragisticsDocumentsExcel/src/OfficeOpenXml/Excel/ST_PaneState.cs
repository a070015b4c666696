/*
 * How a window's panes are divided: split, frozen or frozenSplit.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_PaneState
	{
		split,
		frozen,
		frozenSplit,
	}
}

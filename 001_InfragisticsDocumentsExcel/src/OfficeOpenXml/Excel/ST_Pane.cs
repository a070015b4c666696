/*
 * The four window panes, declared in a different order from PaneLocation.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_Pane
	{
		bottomRight,
		topRight,
		bottomLeft,
		topLeft,
	}
}

/*
 * How visible a sheet is: visible, hidden or veryHidden.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_SheetState
	{
		visible,
		hidden,
		veryHidden,
	}
}

/*
 * Orders for printing pages: down then over, or over then down.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_PageOrder
	{
		downThenOver,
		overThenDown,
	}
}

/*
 * Worksheet view modes: normal, page break preview or page layout.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_SheetViewType
	{
		normal,
		pageBreakPreview,
		pageLayout,
	}
}

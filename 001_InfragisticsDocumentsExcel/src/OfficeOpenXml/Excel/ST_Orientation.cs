/*
 * Page orientation values; default__ avoids clashing with the C# keyword default.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_Orientation
	{
		default__,
		portrait,
		landscape,
	}
}

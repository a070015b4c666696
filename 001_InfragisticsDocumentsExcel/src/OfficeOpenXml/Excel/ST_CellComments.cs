/*
 * Values for whether and where cell comments are printed.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_CellComments
	{
		none,
		asDisplayed,
		atEnd,
	}
}

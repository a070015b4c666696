/*
 * Severity of a data validation error message: stop, warning or information.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_DataValidationErrorStyle
	{
		stop,
		warning,
		information,
	}
}

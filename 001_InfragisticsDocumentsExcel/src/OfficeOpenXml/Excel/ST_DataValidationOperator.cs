/*
 * Comparison operators a data validation can apply, including between and notBetween.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_DataValidationOperator
	{
		between,
		notBetween,
		equal,
		notEqual,
		lessThan,
		lessThanOrEqual,
		greaterThan,
		greaterThanOrEqual,
	}
}

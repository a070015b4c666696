/*
 * Types of data validation; decimal__ avoids clashing with the C# keyword decimal.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_DataValidationType
	{
		none,
		whole,
		decimal__,
		list,
		date,
		time,
		textLength,
		custom,
	}
}

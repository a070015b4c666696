/*
 * Input method modes that a data validation can set for a cell.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_DataValidationImeMode
	{
		noControl,
		off,
		on,
		disabled,
		hiragana,
		fullKatakana,
		halfKatakana,
		fullAlpha,
		halfAlpha,
		fullHangul,
		halfHangul,
	}
}

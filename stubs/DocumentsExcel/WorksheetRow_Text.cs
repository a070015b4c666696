// Stand-in for the cell text of the number format engine: no number format is applied, so the text of a value is the
// value written with the workbook's culture (booleans as TRUE/FALSE, no value as an empty string).
using System;

namespace Infragistics.Documents.Excel
{
	public partial class WorksheetRow
	{
		internal string GetCellTextInternal(short columnIndex, TextFormatMode textFormatMode)
		{
			object value = this.GetCellValueRaw(columnIndex);
			if (value == null)
				return string.Empty;

			if (value is bool)
				return (bool)value ? "TRUE" : "FALSE";

			Worksheet worksheet = this.Worksheet;
			IFormattable formattable = value as IFormattable;
			if (formattable != null)
				return formattable.ToString(null, worksheet != null ? worksheet.Culture : null);

			return value.ToString();
		}
	}
}

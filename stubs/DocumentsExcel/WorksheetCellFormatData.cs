// Stand-in for the rest of the cell format system's format element: besides the font, wrapping and fill of the real part,
// a format keeps the border values set on it by name, its kind and style; it is not shared, merged or checked.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	internal sealed partial class WorksheetCellFormatData : IWorkbookFontDefaultsResolver
	{
		private Dictionary<CellFormatValue, object> _values = new Dictionary<CellFormatValue, object>();

		internal WorksheetCellFormatData(Workbook workbook, WorksheetCellFormatType type)
			: this(workbook)
		{
			this.Type = type;
			this.FormatOptions = WorksheetCellFormatOptions.All;
		}

		internal WorksheetCellFormatOptions FormatOptions { get; set; }

		internal bool IsEmpty
		{
			get
			{
				return _values.Count == 0 && this.Fill == null && this.FormatString == null && this.WrapText == ExcelDefaultableBoolean.Default &&
					this.Font.Name == null && this.Font.Height < 0 && this.Font.ColorInfo == null &&
					this.Font.Bold == ExcelDefaultableBoolean.Default && this.Font.Italic == ExcelDefaultableBoolean.Default &&
					this.Font.Strikeout == ExcelDefaultableBoolean.Default && this.Font.UnderlineStyle == FontUnderlineStyle.Default;
			}
		}

		internal bool IsForFillOrSortCondition { get; set; }

		internal WorksheetCellFormatType Type { get; private set; }

		internal WorksheetCellFormatData CloneInternal()
		{
			WorksheetCellFormatData clone = (WorksheetCellFormatData)this.MemberwiseClone();
			clone._values = new Dictionary<CellFormatValue, object>(_values);
			return clone;
		}

		internal object GetValue(CellFormatValue value)
		{
			object result;
			return _values.TryGetValue(value, out result) ? result : null;
		}

		internal bool IsAnyBorderPropertySet()
		{
			return _values.Count > 0;
		}

		internal void ResetValue(CellFormatValue value)
		{
			_values.Remove(value);
		}

		internal void SetValue(CellFormatValue value, object newValue)
		{
			if (newValue == null)
				_values.Remove(value);
			else
				_values[value] = newValue;
		}
	}
}

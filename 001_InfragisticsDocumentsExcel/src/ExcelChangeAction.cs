namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The kind of change a <see cref="ChangeInfo"/> describes.
	/// </summary>
	internal enum ExcelChangeAction
	{
		CellFormat,
		ClearHyperlinks,
		ColumnFormat,
		DisplayOptions,
		DocumentProperties,
		EditHyperlink,
		RowFormat,
		WhatIfHyperlinkAdd,
		WhatIfHyperlinkRemove,
		WorksheetProtection,
		WorksheetRows_Add,
		WorksheetRows_Remove,
		Zoom,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The item a colour is written for, which decides the index of its automatic colour.
	/// </summary>
	internal enum ColorableItem
	{
		CellFont,
		WorksheetTab,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents the various ways cells can be referenced in a workbook.
	/// </summary>
	public enum CellReferenceMode
	{
		/// <summary>Cells are referenced by a column letter and a row number, such as A1.</summary>
		A1 = 0,

		/// <summary>Cells are referenced by a row number and a column number, such as R1C1.</summary>
		R1C1 = 1,
	}
}

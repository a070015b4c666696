namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// The type of a cell's value (the t attribute); n, a number, is the default.
	/// </summary>
	internal enum ST_CellType
	{
		n,
		b,
		e,
		s,
		str,
		inlineStr,
		d,
	}
}

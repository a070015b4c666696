namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// The editAs values of a two-cell anchor, as the schema spells them.
	/// </summary>
	internal enum ST_EditAs
	{
		twoCell,
		oneCell,
		absolute,
	}
}

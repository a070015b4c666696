namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The page breaks between rows of a printed worksheet.
	/// </summary>
	public sealed class HorizontalPageBreakCollection : PageBreakCollection<HorizontalPageBreak>
	{
		internal HorizontalPageBreakCollection() { }
	}
}

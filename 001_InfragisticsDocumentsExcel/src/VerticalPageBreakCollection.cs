namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The page breaks between columns of a printed worksheet.
	/// </summary>
	public sealed class VerticalPageBreakCollection : PageBreakCollection<VerticalPageBreak>
	{
		internal VerticalPageBreakCollection() { }
	}
}

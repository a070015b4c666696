namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A page break between two columns.
	/// </summary>
	public class VerticalPageBreak : PageBreak
	{
		internal VerticalPageBreak( int id, int? min, int? max )
			: base( id, min, max ) { }
	}
}

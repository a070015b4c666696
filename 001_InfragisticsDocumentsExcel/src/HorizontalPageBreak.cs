namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A page break between two rows.
	/// </summary>
	public class HorizontalPageBreak : PageBreak
	{
		internal HorizontalPageBreak( int id, int? min, int? max )
			: base( id, min, max ) { }
	}
}

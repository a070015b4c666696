namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// How the first printed page is numbered.
	/// </summary>
	public enum PageNumbering
	{
		/// <summary>The first page is numbered automatically.</summary>
		AutomaticallyNumber,

		/// <summary>The first page gets the start page number.</summary>
		UseStartPageNumber,
	}
}

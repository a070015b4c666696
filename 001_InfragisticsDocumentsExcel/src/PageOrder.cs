namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The order in which the pages of a worksheet are printed.
	/// </summary>
	public enum PageOrder
	{
		/// <summary>Pages are printed down the sheet first, then across.</summary>
		DownThenOver,

		/// <summary>Pages are printed across the sheet first, then down.</summary>
		OverThenDown,
	}
}

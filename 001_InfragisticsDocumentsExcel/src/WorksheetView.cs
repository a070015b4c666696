namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The ways a worksheet can be shown.
	/// </summary>
	public enum WorksheetView
	{
		/// <summary>
		/// The normal view.
		/// </summary>
		Normal,

		/// <summary>
		/// The page break preview.
		/// </summary>
		PageBreakPreview,

		/// <summary>
		/// The page layout view.
		/// </summary>
		PageLayout,
	}
}

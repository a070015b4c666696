namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Whether and where cell comments are printed.
	/// </summary>
	public enum PrintNotes
	{
		/// <summary>Comments are not printed.</summary>
		DontPrint,

		/// <summary>Comments are printed as they are shown on the sheet.</summary>
		PrintAsDisplayed,

		/// <summary>Comments are printed at the end of the sheet.</summary>
		PrintAtEndOfSheet,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// How cells holding error values are printed.
	/// </summary>
	public enum PrintErrors
	{
		/// <summary>Errors are printed as they are shown.</summary>
		PrintAsDisplayed,

		/// <summary>Errors are printed as blank cells.</summary>
		DontPrint,

		/// <summary>Errors are printed as two dashes.</summary>
		PrintAsDashes,

		/// <summary>Errors are printed as #N/A.</summary>
		PrintAsNA,
	}
}

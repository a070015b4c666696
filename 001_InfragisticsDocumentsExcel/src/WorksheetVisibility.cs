namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// How a worksheet's tab is shown in the workbook.
	/// </summary>
	public enum WorksheetVisibility
	{
		/// <summary>The worksheet's tab is shown.</summary>
		Visible,

		/// <summary>The worksheet's tab is hidden and can be unhidden in the user interface.</summary>
		Hidden,

		/// <summary>The worksheet's tab is hidden and can only be unhidden through code.</summary>
		VeryHidden,
	}
}

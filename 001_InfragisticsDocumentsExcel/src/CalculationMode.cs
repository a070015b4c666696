namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// When the formulas of a workbook are recalculated.
	/// </summary>
	public enum CalculationMode
	{
		/// <summary>Only when asked.</summary>
		Manual,

		/// <summary>Whenever a value they depend on changes.</summary>
		Automatic,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The date system of a workbook: the date serial date 1 stands for.
	/// </summary>
	public enum DateSystem
	{
		/// <summary>Serial date 1 is 1 January 1900 (with Excel's 29 February 1900).</summary>
		From1900,

		/// <summary>Serial date 0 is 1 January 1904.</summary>
		From1904,
	}
}

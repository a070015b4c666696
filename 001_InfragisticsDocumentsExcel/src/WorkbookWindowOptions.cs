namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The options of a workbook's window.
	/// </summary>
	public class WorkbookWindowOptions
	{
		internal WorkbookWindowOptions() { }

		/// <summary>
		/// Gets or sets the worksheet selected in the workbook's window.
		/// </summary>
		public Worksheet SelectedWorksheet { get; set; }
	}
}

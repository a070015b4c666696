namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// How the text of a cell is formatted.
	/// </summary>
	public enum TextFormatMode
	{
		/// <summary>The text as the cell shows it in its width.</summary>
		AsDisplayed,

		/// <summary>The text the format gives, whatever the cell's width.</summary>
		IgnoreCellWidth,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// One of the up to four panes of a split or frozen worksheet window.
	/// </summary>
	internal enum PaneLocation
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
	}
}

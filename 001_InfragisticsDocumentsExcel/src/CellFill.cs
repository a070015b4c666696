namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The fill of a cell.
	/// </summary>
	public abstract class CellFill
	{
		/// <summary>
		/// A fill of no colour.
		/// </summary>
		public static readonly CellFill NoColor = new CellFillPattern(null, null, FillPatternStyle.None, null, false);

		internal CellFill() { }

		/// <summary>
		/// The fill with its colours resolved to explicit colours of the workbook.
		/// </summary>
		internal abstract CellFill ToResolvedColorFill(Workbook workbook);
	}
}

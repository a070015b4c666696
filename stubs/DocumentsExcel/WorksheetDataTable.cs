// Stand-in for a what-if data table of a worksheet (a region whose interior cells recalculate a formula for each value of an
// input cell); it only keeps the region and input cells it is given, and nothing is recalculated.
namespace Infragistics.Documents.Excel
{
	public class WorksheetDataTable
	{
		internal WorksheetDataTable(WorksheetRegion cellsInTable, WorksheetCell columnInputCell, WorksheetCell rowInputCell)
		{
			this.CellsInTable = cellsInTable;
			this.ColumnInputCell = columnInputCell;
			this.RowInputCell = rowInputCell;
		}

		/// <summary>
		/// Gets the region of the data table.
		/// </summary>
		public WorksheetRegion CellsInTable { get; private set; }

		/// <summary>
		/// Gets the cell the values of the table's first row are put into, or null.
		/// </summary>
		public WorksheetCell ColumnInputCell { get; private set; }

		/// <summary>
		/// Gets the cell the values of the table's first column are put into, or null.
		/// </summary>
		public WorksheetCell RowInputCell { get; private set; }

		internal WorksheetRegion InteriorCells
		{
			get
			{
				WorksheetRegion table = this.CellsInTable;
				return new WorksheetRegion(table.Worksheet, table.FirstRow + 1, table.FirstColumn + 1, table.LastRow, table.LastColumn);
			}
		}
	}
}

namespace Infragistics.Documents.Excel.FormulaUtilities
{
	/// <summary>
	/// A range of cells in a formula, from its top-left to its bottom-right cell address.
	/// </summary>
	internal class CellAddressRange
	{
		public CellAddressRange(CellAddress topLeftCellAddress, CellAddress bottomRightCellAddress)
		{
			this.TopLeftCellAddress = topLeftCellAddress;
			this.BottomRightCellAddress = bottomRightCellAddress;
		}

		public CellAddress BottomRightCellAddress { get; private set; }

		public CellAddress TopLeftCellAddress { get; private set; }
	}
}

namespace Infragistics.Documents.Excel.Serialization
{
	/// <summary>
	/// A cell's string as a save manager reads the cell's value: its index in the workbook's shared string table.
	/// </summary>
	internal struct SharedStringIndex
	{
		public readonly int Index;

		public SharedStringIndex(int index)
		{
			this.Index = index;
		}
	}
}

namespace Infragistics.Documents.Excel
{
	internal enum CellShiftType
	{
		/// <summary>Cells move up or down.</summary>
		VerticalShift,
	}
}

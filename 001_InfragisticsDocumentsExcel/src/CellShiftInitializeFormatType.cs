namespace Infragistics.Documents.Excel
{
	internal enum CellShiftInitializeFormatType
	{
		/// <summary>Inserted cells take the format of the stationary cells next to the insert region.</summary>
		FromStationaryCellsAdjacentToInsertRegion,

		/// <summary>Cells moved into the vacated region get the default format.</summary>
		UseDefaultFormat,
	}
}

namespace Infragistics.Documents.Excel
{
	internal enum CellShiftDeleteReason
	{
		/// <summary>The address was not deleted.</summary>
		NotDeleted,

		/// <summary>The cells of the address were removed.</summary>
		ShiftedOffWorksheet,

		/// <summary>The address was in the cells which were removed.</summary>
		CellsDeleted,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Lets the caller of <see cref="Worksheet.ShiftCells"/> take part in a shift and perform the move itself.
	/// </summary>
	internal interface ICellShiftOperationOverride
	{
		int Count { get; }
		int Index { get; }
		bool IsRemoveOperation { get; }
		bool IsUndoOperation { get; }
		bool PerformsShift { get; }
		bool ShiftsColumns { get; }
		bool ShiftsRows { get; }
		Worksheet Worksheet { get; }

		void OnBeforeShift( CellShiftOperation shiftOperation );
		bool PerformShift( CellShiftOperation shiftOperation );
	}
}

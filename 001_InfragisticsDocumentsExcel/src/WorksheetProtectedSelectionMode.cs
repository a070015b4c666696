namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Which cells can be selected while a worksheet is protected.
	/// </summary>
	public enum WorksheetProtectedSelectionMode
	{
		/// <summary>
		/// Locked and unlocked cells can be selected.
		/// </summary>
		AllCells,

		/// <summary>
		/// Only unlocked cells can be selected.
		/// </summary>
		UnlockedCells,

		/// <summary>
		/// No cells can be selected.
		/// </summary>
		NoCells,
	}
}

namespace Infragistics.Documents.Excel
{
	internal enum CellShiftResult
	{
		/// <summary>The cells were shifted.</summary>
		Success,

		/// <summary>The shift would push cells holding data off the worksheet; nothing was changed.</summary>
		ErrorLossOfData,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The vertical alignment of a cell's content.
	/// </summary>
	public enum VerticalCellAlignment
	{
		/// <summary>The alignment is taken from the cell's style.</summary>
		Default = -1,

		/// <summary>At the top.</summary>
		Top = 0,

		/// <summary>Centred.</summary>
		Center = 1,

		/// <summary>At the bottom.</summary>
		Bottom = 2,

		/// <summary>Justified.</summary>
		Justify = 3,

		/// <summary>Spread evenly across the cell's height.</summary>
		Distributed = 4,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The horizontal alignment of a cell's content.
	/// </summary>
	public enum HorizontalCellAlignment
	{
		/// <summary>The alignment is taken from the cell's style.</summary>
		Default = -1,

		/// <summary>Text to the left, numbers to the right.</summary>
		General = 0,

		/// <summary>To the left.</summary>
		Left = 1,

		/// <summary>Centred.</summary>
		Center = 2,

		/// <summary>To the right.</summary>
		Right = 3,

		/// <summary>Repeated to fill the cell.</summary>
		Fill = 4,

		/// <summary>Justified.</summary>
		Justify = 5,

		/// <summary>Centred across the selected cells.</summary>
		CenterAcrossSelection = 6,

		/// <summary>Spread evenly across the cell.</summary>
		Distributed = 7,
	}
}

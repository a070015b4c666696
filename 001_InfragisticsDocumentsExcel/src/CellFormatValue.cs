namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The settings of a cell format, by name.
	/// </summary>
	internal enum CellFormatValue
	{
		/// <summary>The colour of the bottom border.</summary>
		BottomBorderColorInfo,

		/// <summary>The style of the bottom border.</summary>
		BottomBorderStyle,

		/// <summary>The colour of the left border.</summary>
		LeftBorderColorInfo,

		/// <summary>The style of the left border.</summary>
		LeftBorderStyle,

		/// <summary>The colour of the right border.</summary>
		RightBorderColorInfo,

		/// <summary>The style of the right border.</summary>
		RightBorderStyle,

		/// <summary>The colour of the top border.</summary>
		TopBorderColorInfo,

		/// <summary>The style of the top border.</summary>
		TopBorderStyle,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The line style of a cell border.
	/// </summary>
	public enum CellBorderLineStyle
	{
		/// <summary>The style is taken from the cell's style.</summary>
		Default = -1,

		/// <summary>No border.</summary>
		None = 0,

		/// <summary>A thin line.</summary>
		Thin = 1,

		/// <summary>A medium line.</summary>
		Medium = 2,

		/// <summary>A thin dashed line.</summary>
		Dashed = 3,

		/// <summary>A thin dotted line.</summary>
		Dotted = 4,

		/// <summary>A thick line.</summary>
		Thick = 5,

		/// <summary>A double line.</summary>
		Double = 6,

		/// <summary>A hairline.</summary>
		Hair = 7,

		/// <summary>A medium dashed line.</summary>
		MediumDashed = 8,

		/// <summary>A thin dash-dot line.</summary>
		DashDot = 9,

		/// <summary>A medium dash-dot line.</summary>
		MediumDashDot = 10,

		/// <summary>A thin dash-dot-dot line.</summary>
		DashDotDot = 11,

		/// <summary>A medium dash-dot-dot line.</summary>
		MediumDashDotDot = 12,

		/// <summary>A slanted medium dash-dot line.</summary>
		SlantedDashDot = 13,
	}
}

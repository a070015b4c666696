namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The pattern of a cell fill.
	/// </summary>
	public enum FillPatternStyle
	{
		/// <summary>The pattern is taken from the style.</summary>
		Default = -1,

		/// <summary>No fill.</summary>
		None = 0,

		/// <summary>The background colour fills the cell.</summary>
		Solid = 1,
	}
}

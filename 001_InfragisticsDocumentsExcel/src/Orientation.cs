namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The orientation of printed pages.
	/// </summary>
	public enum Orientation
	{
		/// <summary>The printer's default orientation.</summary>
		Default,

		/// <summary>Pages are taller than they are wide.</summary>
		Portrait,

		/// <summary>Pages are wider than they are tall.</summary>
		Landscape,
	}
}

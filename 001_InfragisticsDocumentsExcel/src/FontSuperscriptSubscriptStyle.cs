namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Whether text is raised or lowered.
	/// </summary>
	public enum FontSuperscriptSubscriptStyle
	{
		/// <summary>The style is taken from the style or the default font.</summary>
		Default = -1,

		/// <summary>Normal text.</summary>
		None = 0,

		/// <summary>Raised, smaller text.</summary>
		Superscript = 1,

		/// <summary>Lowered, smaller text.</summary>
		Subscript = 2,
	}
}

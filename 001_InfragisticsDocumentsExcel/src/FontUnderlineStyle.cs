namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The underline of a font.
	/// </summary>
	public enum FontUnderlineStyle
	{
		/// <summary>The underline is taken from the style or the default font.</summary>
		Default = -1,

		/// <summary>No underline.</summary>
		None = 0,

		/// <summary>A single underline under the text.</summary>
		Single = 1,

		/// <summary>A double underline under the text.</summary>
		Double = 2,

		/// <summary>A single underline over the whole cell width, below the descenders.</summary>
		SingleAccounting = 33,

		/// <summary>A double underline over the whole cell width, below the descenders.</summary>
		DoubleAccounting = 34,
	}
}

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The units a column width is given in.
	/// </summary>
	public enum WorksheetColumnWidthUnit
	{
		/// <summary>Characters of the default font's digit width, padding included.</summary>
		Character,

		/// <summary>1/256 of a character, the unit the files store.</summary>
		Character256th,

		/// <summary>Characters of the default font's digit width, padding excluded.</summary>
		CharacterPaddingExcluded,

		/// <summary>Pixels on the screen.</summary>
		Pixel,

		/// <summary>Points (1/72 inch).</summary>
		Point,

		/// <summary>Twips (1/20 point).</summary>
		Twip,
	}
}

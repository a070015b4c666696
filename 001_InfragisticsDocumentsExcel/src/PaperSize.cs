namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The paper size used when printing; the values are the paper codes stored in the file.
	/// </summary>
	public enum PaperSize
	{
		/// <summary>Letter, 8.5 by 11 inches.</summary>
		Letter = 1,

		/// <summary>Letter small, 8.5 by 11 inches.</summary>
		LetterSmall = 2,

		/// <summary>Tabloid, 11 by 17 inches.</summary>
		Tabloid = 3,

		/// <summary>Ledger, 17 by 11 inches.</summary>
		Ledger = 4,

		/// <summary>Legal, 8.5 by 14 inches.</summary>
		Legal = 5,

		/// <summary>Statement, 5.5 by 8.5 inches.</summary>
		Statement = 6,

		/// <summary>Executive, 7.25 by 10.5 inches.</summary>
		Executive = 7,

		/// <summary>A3, 297 by 420 mm.</summary>
		A3 = 8,

		/// <summary>A4, 210 by 297 mm.</summary>
		A4 = 9,

		/// <summary>A4 small, 210 by 297 mm.</summary>
		A4Small = 10,

		/// <summary>A5, 148 by 210 mm.</summary>
		A5 = 11,

		/// <summary>B4, 250 by 353 mm.</summary>
		B4 = 12,

		/// <summary>B5, 176 by 250 mm.</summary>
		B5 = 13,
	}
}

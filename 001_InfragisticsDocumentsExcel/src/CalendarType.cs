namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The calendars dates can be given in.
	/// </summary>
	public enum CalendarType
	{
		/// <summary>No calendar.</summary>
		None,

		/// <summary>The Gregorian calendar.</summary>
		Gregorian,

		/// <summary>The Gregorian calendar with Arabic names.</summary>
		GregorianArabic,

		/// <summary>The Gregorian calendar with Middle East French names.</summary>
		GregorianMeFrench,

		/// <summary>The Gregorian calendar with US English names.</summary>
		GregorianUs,

		/// <summary>The Gregorian calendar with transliterated English names.</summary>
		GregorianXlitEnglish,

		/// <summary>The Gregorian calendar with transliterated French names.</summary>
		GregorianXlitFrench,

		/// <summary>The Hebrew calendar.</summary>
		Hebrew,

		/// <summary>The Hijri calendar.</summary>
		Hijri,

		/// <summary>The Japanese emperor era calendar.</summary>
		Japan,

		/// <summary>The Korean calendar.</summary>
		Korea,

		/// <summary>The Saka calendar.</summary>
		Saka,

		/// <summary>The Taiwan calendar.</summary>
		Taiwan,

		/// <summary>The Thai Buddhist calendar.</summary>
		Thai,
	}
}

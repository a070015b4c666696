namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The kind of value a data validation rule allows.
	/// </summary>
	public enum DataValidationType
	{
		/// <summary>Any value.</summary>
		AnyValue = 0,

		/// <summary>Whole numbers.</summary>
		WholeNumber = 1,

		/// <summary>Decimal numbers.</summary>
		Decimal = 2,

		/// <summary>Values from a list.</summary>
		List = 3,

		/// <summary>Dates.</summary>
		Date = 4,

		/// <summary>Times.</summary>
		Time = 5,

		/// <summary>Text of a given length.</summary>
		TextLength = 6,

		/// <summary>Values for which a formula is true.</summary>
		Custom = 7,
	}
}

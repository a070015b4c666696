namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The kind of value a data validation rule with constraints checks; the values match DataValidationType.
	/// </summary>
	public enum DataValidationCriteria
	{
		/// <summary>Whole numbers.</summary>
		WholeNumber = DataValidationType.WholeNumber,

		/// <summary>Decimal numbers.</summary>
		Decimal = DataValidationType.Decimal,

		/// <summary>Dates.</summary>
		Date = DataValidationType.Date,

		/// <summary>Times.</summary>
		Time = DataValidationType.Time,

		/// <summary>The length of text.</summary>
		TextLength = DataValidationType.TextLength,
	}
}

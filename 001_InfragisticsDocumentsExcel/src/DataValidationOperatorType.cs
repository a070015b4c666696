namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The comparison a data validation rule makes.
	/// </summary>
	public enum DataValidationOperatorType
	{
		/// <summary>The value lies between two constraints.</summary>
		Between = 0,

		/// <summary>The value lies outside two constraints.</summary>
		NotBetween = 1,

		/// <summary>The value equals the constraint.</summary>
		Equal = 2,

		/// <summary>The value differs from the constraint.</summary>
		NotEqual = 3,

		/// <summary>The value is greater than the constraint.</summary>
		GreaterThan = 4,

		/// <summary>The value is less than the constraint.</summary>
		LessThan = 5,

		/// <summary>The value is greater than or equal to the constraint.</summary>
		GreaterThanOrEqual = 6,

		/// <summary>The value is less than or equal to the constraint.</summary>
		LessThanOrEqual = 7,
	}
}

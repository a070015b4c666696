namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The comparisons of a data validation rule with one constraint; the values match DataValidationOperatorType.
	/// </summary>
	public enum OneConstraintDataValidationOperator
	{
		/// <summary>The value equals the constraint.</summary>
		Equal = DataValidationOperatorType.Equal,

		/// <summary>The value differs from the constraint.</summary>
		NotEqual = DataValidationOperatorType.NotEqual,

		/// <summary>The value is greater than the constraint.</summary>
		GreaterThan = DataValidationOperatorType.GreaterThan,

		/// <summary>The value is less than the constraint.</summary>
		LessThan = DataValidationOperatorType.LessThan,

		/// <summary>The value is greater than or equal to the constraint.</summary>
		GreaterThanOrEqual = DataValidationOperatorType.GreaterThanOrEqual,

		/// <summary>The value is less than or equal to the constraint.</summary>
		LessThanOrEqual = DataValidationOperatorType.LessThanOrEqual,
	}
}

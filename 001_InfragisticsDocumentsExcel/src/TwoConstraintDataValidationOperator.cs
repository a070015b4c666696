namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The comparisons of a data validation rule with two constraints; the values match DataValidationOperatorType.
	/// </summary>
	public enum TwoConstraintDataValidationOperator
	{
		/// <summary>The value lies between the constraints.</summary>
		Between = DataValidationOperatorType.Between,

		/// <summary>The value lies outside the constraints.</summary>
		NotBetween = DataValidationOperatorType.NotBetween,
	}
}

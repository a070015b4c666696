// Stand-in for the data validation rule which compares a value with two constraints (see DataValidationRule for what it
// does not do).
namespace Infragistics.Documents.Excel
{
	public sealed class TwoConstraintDataValidationRule : DataValidationRule
	{
		private readonly TwoConstraintDataValidationOperator _validationOperator;
		private readonly DataValidationCriteria _validationCriteria;

		public TwoConstraintDataValidationRule(TwoConstraintDataValidationOperator validationOperator, DataValidationCriteria validationCriteria)
		{
			_validationOperator = validationOperator;
			_validationCriteria = validationCriteria;
		}

		internal override DataValidationOperatorType OperatorType
		{
			get { return (DataValidationOperatorType)_validationOperator; }
		}

		internal override DataValidationType ValidationType
		{
			get { return (DataValidationType)_validationCriteria; }
		}
	}
}

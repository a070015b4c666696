// Stand-in for the data validation rule which allows any value (see DataValidationRule for what it does not do).
namespace Infragistics.Documents.Excel
{
	public sealed class AnyValueDataValidationRule : DataValidationRule
	{
		internal override DataValidationType ValidationType
		{
			get { return DataValidationType.AnyValue; }
		}
	}
}

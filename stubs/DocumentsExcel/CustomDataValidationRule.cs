// Stand-in for the data validation rule which allows the values a formula accepts (see DataValidationRule for what it
// does not do).
namespace Infragistics.Documents.Excel
{
	public sealed class CustomDataValidationRule : DataValidationRule
	{
		internal override DataValidationType ValidationType
		{
			get { return DataValidationType.Custom; }
		}
	}
}

// Stand-in for the data validation rule which allows the values of a list (see DataValidationRule for what it does not do).
namespace Infragistics.Documents.Excel
{
	public sealed class ListDataValidationRule : DataValidationRule
	{
		public bool ShowDropdown { get; set; }

		internal override DataValidationType ValidationType
		{
			get { return DataValidationType.List; }
		}
	}
}

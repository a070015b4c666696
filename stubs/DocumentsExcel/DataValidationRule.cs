// Stand-in for the data validation rules of the library: a rule only keeps its settings and the formulas it is given
// (as given, not moved to another origin cell); it validates no value.
namespace Infragistics.Documents.Excel
{
	public abstract class DataValidationRule
	{
		private SingleTargetFormula _formula1;
		private SingleTargetFormula _formula2;

		public DataValidationErrorStyle ErrorStyle { get; set; }
		public string ErrorMessageDescription { get; set; }
		public string ErrorMessageTitle { get; set; }
		public string InputMessageDescription { get; set; }
		public string InputMessageTitle { get; set; }
		public bool ShowErrorMessageForInvalidValue { get; set; }
		public bool ShowInputMessage { get; set; }

		internal bool AllowNullInternal { get; set; }

		internal FormulaType FormulaType
		{
			get { return FormulaType.Formula; }
		}

		internal virtual DataValidationOperatorType OperatorType
		{
			get { return DataValidationOperatorType.Between; }
		}

		internal abstract DataValidationType ValidationType { get; }

		internal Formula GetFormula1(string address)
		{
			return _formula1;
		}

		internal Formula GetFormula2(string address)
		{
			return _formula2;
		}

		internal void SetFormula1(SingleTargetFormula formula, string address)
		{
			_formula1 = formula;
		}

		internal void SetFormula2(SingleTargetFormula formula, string address)
		{
			_formula2 = formula;
		}
	}
}

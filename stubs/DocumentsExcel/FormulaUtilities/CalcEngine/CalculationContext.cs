// Stand-in for the evaluator's calculation context; it only keeps what the evaluator gives it.
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	internal struct CalculationContext
	{
		public IExcelCalcReference FormulaOwner;
		public TokenClass ExpectedTokenClass;
		public bool WillUseValueInCalculations;

		public static IExcelCalcReference GetFormulaOwner(ref CalculationContext context)
		{
			return context.FormulaOwner;
		}
	}
}

// Stand-in for the formula evaluator, which would push each operand of the postfix tokens and call each function through
// PerformEvaluation; the tokens of the stand-in parser carry nothing, so it pushes nothing and a formula evaluates to #VALUE!.
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	internal sealed class FormulaEvaluator : FormulaTokenVisitor
	{
		private FormulaEvaluator()
		{
		}

		public static FormulaEvaluator Initialize(FormulaContext context, RefBase formulaOwner, ExcelCalcNumberStack numberStack)
		{
			return new FormulaEvaluator { Context = context };
		}
	}
}

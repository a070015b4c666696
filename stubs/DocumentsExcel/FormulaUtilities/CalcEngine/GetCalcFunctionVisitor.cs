// Stand-in for the visitor that finds the calc function of a function or operator token; the stand-in tokens carry no
// function id, so it finds none.
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	internal sealed class GetCalcFunctionVisitor : IFormulaTokenVisitor<UltraCalcFunctionFactory, ExcelCalcFunction>
	{
		public static readonly GetCalcFunctionVisitor Instance = new GetCalcFunctionVisitor();

		private GetCalcFunctionVisitor()
		{
		}

		public ExcelCalcFunction Visit(FormulaToken token, UltraCalcFunctionFactory factory)
		{
			return null;
		}
	}
}

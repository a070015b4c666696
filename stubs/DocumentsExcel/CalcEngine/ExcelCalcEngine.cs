// Stand-in for the calc network of a workbook (dirty marking, recalculation order, circularities, data tables); it keeps no
// network: dependencies are not recorded and nothing is recalculated. GetResolvedReference and the function map are real.
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class ExcelCalcEngine
	{
		internal ExcelCalcEngine(Workbook workbook)
		{
		}

		public UltraCalcFunctionFactory FunctionFactory
		{
			get { return UltraCalcFunctionFactory.BuiltIn; }
		}

		public static IExcelCalcReference GetResolvedReference(IExcelCalcReference reference)
		{
			RefBase refBase = reference as RefBase;
			return refBase != null ? refBase.ResolvedReference : reference;
		}

		public void AddDynamicDependency(IExcelCalcReference reference, RefBase formulaOwner) { }
		public void RemoveDynamicPredecessor(IExcelCalcReference reference, RefBase formulaOwner) { }
		public void TryReplaceDataTableInputCell(ref RefBase reference) { }
		public void VerifyCalcNetwork() { }
	}
}

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// A formula as the calculation network sees it: the reference it belongs to, the references it reads, and its evaluation.
	/// </summary>
	internal interface IExcelCalcFormula
	{
		IExcelCalcReference BaseReference { get; }
		IExcelCalcReferenceCollection DynamicReferences { get; }
		string FormulaString { get; }
		IExcelCalcReferenceCollection References { get; }

		bool AddDynamicReference(IExcelCalcReference reference);
		ExcelCalcValue Evaluate(IExcelCalcReference reference);
	}
}

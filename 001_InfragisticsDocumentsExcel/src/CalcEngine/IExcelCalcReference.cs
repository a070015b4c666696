namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// A reference that a formula reads: a cell, a region or a name.
	/// </summary>
	internal interface IExcelCalcReference
	{
		string AbsoluteName { get; }
		object Context { get; }
		string ElementName { get; }
		IExcelCalcFormula Formula { get; }
		bool IsEnumerable { get; }
		string NormalizedAbsoluteName { get; }
		IExcelCalcReferenceCollection References { get; }
		ExcelCalcValue Value { get; set; }

		bool ContainsReference(IExcelCalcReference inReference);
		IExcelCalcReference CreateReference(string inReference);
		bool IsSubsetReference(IExcelCalcReference inReference);
	}
}

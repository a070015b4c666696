namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The kind of a formula, which decides how its references are read and stored.
	/// </summary>
	internal enum FormulaType
	{
		Formula,
		SharedFormula,
		ArrayFormula,
		NameFormula,
		NamedReferenceFormula,
		ExternalNamedReferenceFormula,
		ConditionalFormattingFormula,
	}
}

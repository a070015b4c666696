namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	/// <summary>
	/// The class of a formula token or function parameter: whether a reference is kept as a reference or read as a value.
	/// </summary>
	internal enum TokenClass
	{
		Reference,
		Value,
	}
}

// Stand-in for the formula token model of the library (the formula parser builds these tokens); it holds no token data and no parser.
namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal abstract class CellReferenceToken : ReferenceToken
	{
	}
}

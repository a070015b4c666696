// Stand-in for the formula token model of the library (the formula parser builds these tokens); it holds no token data and no parser.
namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal class FunctionOperator : FormulaToken, IFunctionToken
	{
		public byte ArgumentCount { get; set; }

		FormulaToken IFunctionToken.FormulaToken
		{
			get { return this; }
		}
	}
}

// Stand-in for the table of Excel's worksheet functions (ids, parameter classes, volatility) that the formula parser uses;
// it holds no table, so GetFunction finds no function and the calc functions fall back to their own defaults.
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.FormulaUtilities
{
	internal class Function
	{
		public static readonly Function ERROR_TYPE = null;

		private Function()
		{
		}

		public bool IsVolatile
		{
			get { return false; }
		}

		public TokenClass ReturnClass
		{
			get { return TokenClass.Value; }
		}

		public static Function GetFunction(string name)
		{
			return null;
		}

		public TokenClass GetExpectedParameterClass(int index)
		{
			return TokenClass.Value;
		}
	}
}

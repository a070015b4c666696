// Stand-in for the formula token model of the library (the formula parser builds these tokens); it holds no token data and no parser.
namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal class Ref3DToken : CellReferenceToken
	{
		public Ref3DToken(CellAddress cellAddress)
		{
			this.CellAddress = cellAddress;
		}

		public CellAddress CellAddress { get; private set; }
	}
}

// Stand-in for the formula token model of the library (the formula parser builds these tokens); it holds no token data and no parser.
namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal class NameToken : ReferenceToken
	{
		public NameToken(NamedReferenceBase namedReference)
		{
			this.NamedReference = namedReference;
		}

		public NamedReferenceBase NamedReference { get; set; }
	}
}

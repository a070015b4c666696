// Stand-in for the formula token model of the library (the formula parser builds these tokens); it holds no token data and no parser.
namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal abstract class ReferenceToken : OperandToken
	{
		public virtual bool HasRelativeAddresses
		{
			get { return false; }
		}

		public WorksheetReference WorksheetReference { get; set; }

		/// <summary>Gives the reference the token points at in a context; the stand-in resolves nothing and gives null.</summary>
		public virtual object GetCalcValue(FormulaContext context)
		{
			return null;
		}
	}
}

// Stand-in for the walker over a formula's postfix tokens; VisitAll calls the Visit method of each token's kind in order, but
// the tokens of the stand-in parser carry no data.
namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	internal abstract class FormulaTokenVisitor
	{
		public FormulaContext Context { get; set; }
		public long CurrentTokenIndex { get; set; }

		public virtual void Reset()
		{
			this.Context = null;
			this.CurrentTokenIndex = 0;
		}

		public void VisitAll()
		{
			FormulaToken[] tokens = this.Context.Formula.PostfixTokenList;
			for (this.CurrentTokenIndex = 0; this.CurrentTokenIndex < tokens.Length; this.CurrentTokenIndex++)
			{
				FormulaToken token = tokens[this.CurrentTokenIndex];

				if (token is AttrIfToken) this.VisitAttrIfToken((AttrIfToken)token);
				else if (token is AttrChooseToken) this.VisitAttrChooseToken((AttrChooseToken)token);
				else if (token is AttrSkipToken) this.VisitAttrSkipToken((AttrSkipToken)token);
				else if (token is BinaryOperatorToken) this.VisitBinaryOperatorToken((BinaryOperatorToken)token);
				else if (token is UnaryOperatorToken) this.VisitUnaryOperatorToken((UnaryOperatorToken)token);
				else if (token is FunctionVOperator) this.VisitFunctionVOperator((FunctionVOperator)token);
				else if (token is FunctionOperator) this.VisitFunctionOperator((FunctionOperator)token);
				else if (token is IFunctionToken) this.VisitFunctionToken((IFunctionToken)token);
				else if (token is NameToken) this.VisitNameToken((NameToken)token);
				else if (token is CellReferenceToken) this.VisitCellReferenceToken((CellReferenceToken)token);
				else if (token is StructuredTableReference) this.VisitStructuredTableReference((StructuredTableReference)token);
				else if (token is ReferenceToken) this.VisitReferenceToken((ReferenceToken)token);
				else if (token is OperandToken) this.VisitOperandToken((OperandToken)token);
			}

			this.OnVisitAllCompleted();
		}

		protected virtual void OnVisitAllCompleted()
		{
			this.Reset();
		}

		public virtual void VisitAttrChooseToken(AttrChooseToken token) { }
		public virtual void VisitAttrIfToken(AttrIfToken token) { }
		public virtual void VisitAttrSkipToken(AttrSkipToken token) { }
		public virtual void VisitBinaryOperatorToken(BinaryOperatorToken token) { }
		public virtual void VisitCellReferenceToken(CellReferenceToken token) { this.VisitReferenceToken(token); }
		public virtual void VisitFunctionOperator(FunctionOperator token) { }
		public virtual void VisitFunctionToken(IFunctionToken token) { }
		public virtual void VisitFunctionVOperator(FunctionVOperator token) { }
		public virtual void VisitNameToken(NameToken token) { this.VisitReferenceToken(token); }
		public virtual void VisitOperandToken(OperandToken token) { }
		public virtual void VisitReferenceToken(ReferenceToken token) { this.VisitOperandToken(token); }
		public virtual void VisitStructuredTableReference(StructuredTableReference token) { this.VisitReferenceToken(token); }
		public virtual void VisitUnaryOperatorToken(UnaryOperatorToken token) { }
	}
}

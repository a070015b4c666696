// Stand-in for a shared string with formatting runs: it keeps its runs; they are not adjusted when the text changes.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	internal class FormattedStringElement : StringElement
	{
		private readonly List<FormattingRunBase> _formattingRuns = new List<FormattingRunBase>();

		public FormattedStringElement() : this(string.Empty) { }

		public FormattedStringElement(string unformattedString) : base(unformattedString) { }

		public List<FormattingRunBase> FormattingRuns { get { return _formattingRuns; } }

		public bool HasFormatting { get { return _formattingRuns.Count > 0; } }

		public override TResult Accept<TArg, TResult>(IStringElementVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitFormattedStringElement(this, argument);
		}
	}
}

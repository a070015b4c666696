// Stand-in for the paragraphs of a shape's text: it keeps them in order.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	public class FormattedTextParagraphCollection : IEnumerable<FormattedTextParagraph>
	{
		private readonly List<FormattedTextParagraph> _paragraphs = new List<FormattedTextParagraph>();

		internal FormattedTextParagraphCollection() { }

		public int Count { get { return _paragraphs.Count; } }

		public FormattedTextParagraph Add(string unformattedString)
		{
			var paragraph = new FormattedTextParagraph(unformattedString);
			_paragraphs.Add(paragraph);
			return paragraph;
		}

		public IEnumerator<FormattedTextParagraph> GetEnumerator() { return _paragraphs.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
	}
}

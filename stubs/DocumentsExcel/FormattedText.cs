// Stand-in for the formatted text of a shape: it keeps its paragraphs, vertical alignment and the DrawingML body
// properties it was loaded with; it is not laid out.
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel
{
	public class FormattedText
	{
		private readonly FormattedTextParagraphCollection _paragraphs = new FormattedTextParagraphCollection();

		public FormattedText() { }

		public FormattedText(string unformattedString)
		{
			foreach (string line in (unformattedString ?? string.Empty).Split('\n'))
				_paragraphs.Add(line.TrimEnd('\r'));
		}

		public FormattedTextParagraphCollection Paragraphs { get { return _paragraphs; } }

		public VerticalTextAlignment VerticalAlignment { get; set; }

		internal CT_TextBodyProperties RoundTrip2007Properties { get; set; }
	}
}

// Stand-in for a run of a shape's paragraph: it keeps its paragraph, start and the DrawingML properties it was loaded
// with.
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel
{
	internal class FormattedTextRun : FormattingRunBase
	{
		private readonly FormattedTextParagraph _paragraph;

		public FormattedTextRun(FormattedTextParagraph paragraph, int firstFormattedCharacter)
			: base(firstFormattedCharacter)
		{
			_paragraph = paragraph;
		}

		public CT_TextCharacterProperties RoundTrip2007Properties { get; set; }

		/// <summary>
		/// The run's text: from its start to the next run's start or the paragraph's end.
		/// </summary>
		public string UnformattedString
		{
			get { return _paragraph.GetRunText(this); }
		}
	}
}

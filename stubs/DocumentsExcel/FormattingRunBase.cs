// Stand-in for a run of formatted text: a run keeps its start and its own font; runs are not merged or split when
// the text changes.
namespace Infragistics.Documents.Excel
{
	internal abstract class FormattingRunBase
	{
		private WorkbookFontData _font;

		protected FormattingRunBase(int firstFormattedCharacter)
		{
			this.FirstFormattedCharacter = firstFormattedCharacter;
		}

		public int FirstFormattedCharacter { get; private set; }

		public bool HasFont { get { return _font != null; } }

		public WorkbookFontProxy GetFontInternal(Workbook workbook)
		{
			if (_font == null)
				_font = new WorkbookFontData();

			return new WorkbookFontProxy(_font);
		}
	}
}
